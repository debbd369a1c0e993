/// <summary>
/// The game's sounds by group; each name is a clip under Resources/Music.
/// </summary>
public class MusicType
{
    public enum BgMusic
    {
        bgMusic
    }

    public enum GameScence
    {
        boom,
        touch,
        fire
    }

    public enum UI
    {
        win,
        fail,
        btnMusic
    }
}
