/// <summary>
/// The main menu; keeps the scene the player left so the menu can return to it.
/// </summary>
public class MainMenuController : MenuController {
    public static string lastState = string.Empty;

    public static void SetLastState(string state) {
        lastState = state;
    }
}
