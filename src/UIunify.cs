/// <summary>
/// Gives a set of menu buttons a uniform look. unify widens every sprite and collider to the widest
/// button and sets every label to the smallest font size, then refreshes check buttons. unifyLabel
/// equalises only the font sizes. For example, widths 200 and 260 with sizes 30 and 24 give 260 and
/// 24. An empty call changes nothing.
/// </summary>
public static class UIunify {
    public static void unify(params MenuButton[] buttons) {
        if (buttons.Length == 0) return;
        int width = 0;
        int fontSize = buttons[0].label.fontSize;
        foreach (MenuButton b in buttons) {

            if (b.sprite.width > width) width = b.sprite.width;
            if (b.label.fontSize < fontSize) fontSize = b.label.fontSize;
        }

        foreach (MenuButton button in buttons) {
            button.sprite.width = width;
            button.resizeCollider(width);
            button.label.fontSize = fontSize;
            if(button is ButtonCheck) {
                (button as ButtonCheck).refreshCheck();
            }
        }
    }
    
    //only label
    public static void unifyLabel(params MenuButton[] buttons) {
        if (buttons.Length == 0) return;
        int fontSize = buttons[0].label.fontSize;
        foreach (MenuButton b in buttons) {
            if (b.label.fontSize < fontSize) fontSize = b.label.fontSize;
        }
        
        foreach (MenuButton button in buttons) {
            button.label.fontSize = fontSize;
        }
    }
}
