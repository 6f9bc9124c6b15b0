namespace _scripts._by_scene._store._tutorial;

/// <summary>
/// A part of a tutorial page that the player's input can hurry on.
/// </summary>
public interface ITutorialStep
{
    void Advance();
    bool CanAdvance();
}
