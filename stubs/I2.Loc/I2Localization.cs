// Stands in for I2 Localization (I2.Loc): a term translates to its text for the current language in the
// translation source Resources/I2Languages (JSON: term, then language code, then text), else to itself; parameters
// are applied; the Localize component writes that text into its object's text.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string param);
    }

    public static class LocalizationManager
    {
        public static string CurrentLanguageCode = "en";
        /// <summary>Whether the current language is written right to left (Arabic, Persian, Hebrew, Urdu, Yiddish, Pashto, Dhivehi, Kurdish).</summary>
        public static bool IsRight2Left => Array.IndexOf(new[] { "ar", "fa", "he", "ur", "yi", "ps", "dv", "ku" }, CurrentLanguageCode.Split('-')[0]) >= 0;

        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false)
            => applyParameters ? ApplyParameters(Translate(Term), null) : Translate(Term);
        public static string GetTranslation(string Term, Func<string, string> paramResolver, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = true)
            => ApplyParameters(Translate(Term), paramResolver);

        static string Translate(string term) =>
            Resources.Load<LanguageSourceAsset>("I2Languages") is LanguageSourceAsset source && term != null && source.Terms.TryGetValue(term, out var texts)
            && texts.TryGetValue(CurrentLanguageCode, out var text) ? text : term;

        /// <summary>Replaces each {[NAME]} that the resolver answers.</summary>
        public static string ApplyParameters(string text, Func<string, string> resolver) =>
            Regex.Replace(text ?? "", @"\{\[(.*?)\]\}", m => resolver?.Invoke(m.Groups[1].Value) ?? m.Value);

        /// <summary>The object named by the term's translation, from Resources.</summary>
        public static T GetTranslatedObject<T>(string Term) where T : UnityEngine.Object => Resources.Load<T>(GetTranslation(Term));

        public static void LocalizeAll(bool Force = false)
        {
            foreach (var l in UnityEngine.Object.FindObjectsOfType<Localize>()) l.OnLocalize(Force);
        }
    }

    /// <summary>The translation source: each term's text by language code.</summary>
    public class LanguageSourceAsset : ScriptableObject
    {
        public Dictionary<string, Dictionary<string, string>> Terms = new Dictionary<string, Dictionary<string, string>>();
    }

    public class Localize : MonoBehaviour
    {
        string term;
        public bool CorrectAlignmentForRTL = true;
        public string Term { get => term; set { term = value; OnLocalize(true); } }

        public void OnLocalize(bool Force = false)
        {
            if (term == null) return;
            var text = LocalizationManager.GetTranslation(term);
            foreach (var p in GetComponents<ILocalizationParamsManager>()) text = LocalizationManager.ApplyParameters(text, p.GetParameterValue);
            var tmp = GetComponent<TMPro.TMP_Text>();
            if (tmp != null) tmp.text = text;
            var ui = GetComponent<UnityEngine.UI.Text>();
            if (ui != null) ui.text = text;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TermsPopup : PropertyAttribute
    {
        public TermsPopup(string filter = null) { }
    }

    public static class I2Utils
    {
        public static string ReverseText(this string source)
        {
            var chars = source.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }
    }

    /// <summary>I2's generated term class: each property gives its term's translation.</summary>
    public static class ScriptLocalization
    {
        public static class Menu
        {
            public static string NewWave => LocalizationManager.GetTranslation("Menu/NewWave");
            public static string TeamGreen => LocalizationManager.GetTranslation("Menu/TeamGreen");
            public static string TeamYellow => LocalizationManager.GetTranslation("Menu/TeamYellow");
        }
        public static class Font
        {
            public static string InlineIconSetting => LocalizationManager.GetTranslation("Font/InlineIconSetting");
        }
    }
}
