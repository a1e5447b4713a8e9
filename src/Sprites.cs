/// <summary>
/// Frames of a hero's sprite sheet (HeroData.sprites), by use.
/// </summary>
public enum Sprites
{
    Icon = 8
}
