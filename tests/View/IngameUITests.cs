/*
 * Tests the in-game HUD against a prefab built by reflection. Fill walks a component's public
 * fields and gives every GameObject or Component field fresh child objects, and Prefab uses it to
 * make an IngameUI rooted on a Canvas; WorldTests reuses Prefab for its HUD rounds. The test puts
 * that prefab and blank settings into the static Game.Assets and sets Game.Current before it calls
 * IngameUI.Create, so those statics must be set first. It then checks that the HUD is a separate
 * instance, which parts start shown, which score slots ClaimScore hands out, and how
 * ShowNextActions lays out the end-round buttons for different main states.
 */
using System;
using System.Reflection;
using Quantum.Retimed.Assets;
using UnityEngine;
using Xunit;
using EGameState = Quantum.EGameState;
using EndScreenAction = Quantum.EndScreenAction;

namespace Tests.View
{
  public class IngameUITests
  {
    /// <summary>
    /// Builds the HUD prefab as the scene would hold it: every referenced object a child of the
    /// root, arrays with four entries, and each part's own references filled the same way.
    /// </summary>
    static void Fill(Component component, Transform root, int depth)
    {
      // Only public instance fields are filled, so non-public serialized fields keep their
      // defaults.
      foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
      {
        // For an array the element type decides, so a GameObject[] field is handled like a
        // GameObject field.
        var type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
        // Fields of any other type, such as numbers, strings or colours, are left untouched.
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) continue;
        // A single field still goes through a one-entry array so the loop has a single path: a
        // Button[] field gets four children, a Button field gets one.
        var array = Array.CreateInstance(type, field.FieldType.IsArray ? 4 : 1);
        for (int i = 0; i < array.Length; i++)
        {
          var child = new GameObject(field.Name);
          // Every child gets its RectTransform before anything else, so a RectTransform field
          // reuses it below instead of adding a second one.
          var rect = child.AddComponent<RectTransform>();
          child.transform.SetParent(root, false);
          if (type == typeof(GameObject)) { array.SetValue(child, i); continue; }
          var part = type == typeof(RectTransform) ? rect : child.AddComponent(type);
          // The recursion only enters components from outside the engine's assembly, and depth
          // bounds it: Prefab passes 1, so the HUD's own parts get their references filled, while
          // their children's fields stay empty and engine components are never walked.
          if (depth > 0 && part.GetType().Assembly != typeof(GameObject).Assembly) Fill(part, child.transform, depth - 1);
          array.SetValue(part, i);
        }
        // An array field takes the whole array, and a single field takes entry 0.
        field.SetValue(component, field.FieldType.IsArray ? array : array.GetValue(0));
      }
    }

    public static IngameUI Prefab()
    {
      var prefab = new GameObject("IngameUI");
      prefab.AddComponent<Canvas>();
      var ui = prefab.AddComponent<IngameUI>();
      Fill(ui, prefab.transform, 1);
      return ui;
    }

    [Fact]
    public void HudStartsHiddenAndOffersEndScreenActions()
    {
      // Create reads these globals, so they are all set before it runs.
      Game.Assets = ScriptableObject.CreateInstance<AssetsReferences>();
      Game.Assets.IngameUIPrefab = Prefab();
      Game.Assets.UISettings = ScriptableObject.CreateInstance<UISettings>();
      Game.Current = new GameObject("Game").AddComponent<Game>();
      // This is a static setting shared with other tests, so it is set here to keep the result
      // independent of test order.
      UserSettings.HideIngameUI = false;

      var ui = IngameUI.Create(new GameObject("camera").AddComponent<Camera>(), new RoundSettings { RoundTimer = true }, Color.red);

      // Create must return an instantiated copy, not the prefab it was given.
      Assert.NotSame(Game.Assets.IngameUIPrefab, ui);
      Assert.Equal(Color.red, ui.StartCountdown.Text.color);
      Assert.True(ui.RoundCap.activeSelf && ui.RoundTimer.activeSelf);
      Assert.False(ui.WaveCount.activeSelf || ui.EndRoundInfo.activeSelf || ui.ScoreReferences[0].gameObject.activeSelf);
      // Two players leave the first score slot free.
      Assert.Same(ui.ScoreReferences[1], ui.ClaimScore(2));
      Assert.Same(ui.ScoreReferences[2], ui.ClaimScore(2));

      // With an empty main state stack, the test expects the CreateLobby button to be hidden, the
      // right button to read Continue and the round info to be shown.
      ui.ShowNextActions(EndScreenAction.CreateLobby, EndScreenAction.Continue, false);
      Assert.False(ui.EndRoundLeftButton.gameObject.activeSelf);
      Assert.Equal("Menu/Continue", ui.EndRoundRightText.Term);
      Assert.True(ui.EndRoundInfo.activeSelf);

      // After QuickPlay and then Play are pushed and the last argument is true, the same lobby
      // action is expected on the left and the AutoContinue right button is hidden.
      Game.Current.MainState.Push(EGameState.QuickPlay);
      Game.Current.MainState.Push(EGameState.Play);
      ui.ShowNextActions(EndScreenAction.CreateLobby, EndScreenAction.AutoContinue, true);
      Assert.True(ui.EndRoundLeftButton.gameObject.activeSelf);
      Assert.Equal("Menu/Lobby", ui.EndRoundLeftText.Term);
      Assert.False(ui.EndRoundRightButton.gameObject.activeSelf);
    }
  }
}
