/*
 * Supplies I2 localization parameters named in KeyIndex as TextMeshPro rich text that embeds the
 * sprite for a button, picked for the current input type. Update re-localizes the attached
 * Localize component whenever the input type changes, so the icon follows the active device.
 */
using System.Collections.Generic;
using I2.Loc;
using Sirenix.OdinInspector;
using UnityEngine;

public class InlineButtonDisplay : MonoBehaviour, ILocalizationParamsManager
{
	public float        Space;
	public bool         HideForMouse;
	public bool         UseKeyboardKeysInsteadOfMouse;
	public float		IconScale = 1;

	/// <summary>
	/// The input type used in the last parameter lookup; Update compares against it.
	/// </summary>
	InputType           _lastInputType;
	Dictionary<string, ButtonType> KeyIndex = new Dictionary<string, ButtonType>()
	{
		{"Confirm Icon", ButtonType.Confirm},
		{"Back Icon", ButtonType.Abort},
		{"Top1 Icon", ButtonType.Top1},
		{"Top2 Icon", ButtonType.Top2},
		{"Center1 Icon", ButtonType.Center1},
		{"Center2 Icon", ButtonType.Center2},
	};

	#region Interface Implementation

	public string GetParameterValue(string param)
	{
		const string    SWITCH_ICON_FONT    = "Switch icons";
		// Names outside KeyIndex return null rather than an icon.
		if (!KeyIndex.ContainsKey(param)) return(null);

		string          result              = "";

		var inputType = Game.Current.UIInput.InputType;

		// With mouse input and HideForMouse set, the parameter resolves to an empty string, so no
		// icon appears.
		if (inputType != InputType.Mouse || !HideForMouse) {
			var             settings            = LocalizationManager.GetTranslatedObject<InlineIconSetting>(ScriptLocalization.Font.InlineIconSetting);
			int             imageIndex          = ButtonDisplay.GetImageIndex(KeyIndex[param], inputType, UseKeyboardKeysInsteadOfMouse);
			float           scale               = IconScale * settings.Scale;
			// Centres a scaled icon vertically. Example: a combined scale of 0.8 with no setting
			// offset gives size 80% and a 0.1 em upward offset.
			float           vOffset             = (1 - scale) / 2 + settings.VOffset;
			float           space               = Space + settings.Space;

			result = $"<space={space}em><voffset={vOffset}em><size={scale*100}%><sprite=\"{SWITCH_ICON_FONT}\" index={imageIndex} tint=1></size></voffset><space={space}em>";
			// Right-to-left text is reversed unless a Localize component exists with
			// CorrectAlignmentForRTL turned off.
			if (LocalizationManager.IsRight2Left)
			{
				var localize = GetComponent<Localize>();
				if (localize == null || localize.CorrectAlignmentForRTL)
				{
					result = result.ReverseText();
				}
			}
		}
		// Recording the type here lets Update spot the next change and refresh once.
		_lastInputType  = inputType;
		return(result);
	}

	#endregion

	#region Updateing

	public void Update()
	{
		if (Game.Current.UIInput.InputType != _lastInputType)
		{
			UpdateLocalization();
		}
	}

	[Button]
	public void UpdateLocalization()
	{
		Localize localize = GetComponent<Localize>();
		if (localize != null)
		{
			localize.OnLocalize(true);
		}
	}

	#endregion
}
