/// <summary>
/// The game modes, one a mode button in the menu.
/// </summary>
public enum TypeGame
{
	Classic,
	Attack
}
