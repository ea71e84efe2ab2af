/// <summary>
/// Keycard colours; NONE is a guard without a card.
/// </summary>
public enum Keycard
{
    NONE, RED, GREEN, BLUE
}
