// Stands in for the Nintendo console's profanity service (NintendoUtil): a plain stand-in among the game's classes;
// off the console no word is flagged.
/// <summary>
/// Nintendo's profanity check; it needs the console's service, so off the console no word is flagged.
/// </summary>
public static class NintendoUtil {
  public static bool HasWordProfanity(string text) {
    return false;
  }
}
