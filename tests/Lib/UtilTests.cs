/*
 * Checks three helpers: RandomUtil.Range with excluded values, IndexOfClosestResolution on a
 * Resolution array, and CompileDependentValue. CompileDependentValue writes inspector-configured
 * values onto components depending on the directives registered through RuntimeCompileDirectives.
 * The directive holder is activated before any label is built, and each label's value is read
 * right after its own GameObject is activated.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Lib
{
    public class UtilTests
    {
        [Fact]
        public void RandomRangeNeverReturnsAnExcludedValue()
        {
            var seen = new HashSet<int>();
            for (int i = 0; i < 500; i++)
            {
                seen.Add(RandomUtil.Range(0, 6, new[] { 1, 2, 4 }));
                Assert.NotEqual(3, RandomUtil.Range(0, 5, 3));
            }
            Assert.Equal(new HashSet<int> { 0, 3, 5 }, seen);
        }

        [Fact]
        public void ResolutionUtilPicksTheClosest()
        {
            var resolutions = new[]
            {
                new Resolution { width = 1280, height = 720 },
                new Resolution { width = 1920, height = 1080 },
                new Resolution { width = 2560, height = 1440 },
            };
            // 2000 by 1100 is nearer 1920 by 1080 than 2560 by 1440, so index 1. A tiny request
            // falls to the smallest entry at index 0, and an empty array gives -1.
            Assert.Equal(1, resolutions.IndexOfClosestResolution(2000, 1100));
            Assert.Equal(0, resolutions.IndexOfClosestResolution(100, 100));
            Assert.Equal(-1, new Resolution[0].IndexOfClosestResolution(100, 100));
        }

        [Fact]
        public void CompileDependentValueFollowsTheDirectives()
        {
            // Clearing the static Directives first keeps directives registered by another test out
            // of this one.
            RuntimeCompileDirectives.Directives = null;
            var holder = new GameObject("Directives");
            // The holder stays inactive while _directives is assigned, so the list is already
            // filled when activation registers it.
            holder.SetActive(false);
            holder.AddComponent<RuntimeCompileDirectives>()._directives = new List<CompileDirectiveSettings.CompileDirective> { new CompileDirectiveSettings.CompileDirective { Name = "DEMO", Enabled = true } };
            holder.SetActive(true);
            Assert.Equal(new[] { "DEMO" }, CompileDependentValue.GetCompileDirectives());

            // Builds an inactive label, configures CompileDependentValue to write "Demo" into its
            // TextMeshPro text, activates it and returns the resulting text.
            string Run(bool whenNotSet, params string[] directives)
            {
                var go = new GameObject("Label");
                go.SetActive(false);
                var label = go.AddComponent<TextMeshProUGUI>();
                var value = go.AddComponent<CompileDependentValue>();
                value.Values = new[] { new InspectorValue { Component = label, Property = "text", StringValue = "Demo" } };
                value.SetWehenDirectiveNotSet = whenNotSet;
                value.CompileDirectives = directives;
                go.SetActive(true);
                return label.text;
            }
            Assert.Equal("Demo", Run(false, "DEMO"));
            // With SetWehenDirectiveNotSet true, the value is written only when the listed
            // directive is absent. A registered DEMO therefore leaves the text empty, while
            // UNKNOWN gets "Demo".
            Assert.Equal("", Run(true, "DEMO"));
            Assert.Equal("Demo", Run(true, "UNKNOWN"));
            // Only members that can be assigned are offered.
            var names = new InspectorValue { Component = new GameObject("Moved").transform }.PropertyNames();
            // Transform.position has a setter and lossyScale is read-only, which is how the filter
            // on assignable members shows.
            Assert.True(names.Contains("position") && !names.Contains("lossyScale"));
        }
    }
}
