using UnityEngine.UI;

/// <summary>
/// The UI circle that GameOver shows behind the wrong dot, in the colour the background had.
/// </summary>
public class UICircle2 : Graphic {
}
