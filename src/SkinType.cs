/// <summary>
/// What a skin cell or the unlock tip shows: a gun skin or a scene.
/// </summary>
public enum SkinType
{
    GunSkin,
    scenceSkin
}
