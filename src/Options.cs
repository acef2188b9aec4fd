/// <summary>
/// Serializable settings: two volumes, touch-or-joystick input mode, and a language.
/// </summary>
[System.Serializable]
public struct Option
{
    public float bgmVolume;
    public float seVolume;
    public ShootType shootType;
    public string language;
}
public enum ShootType
{
    touch,
    joystick
}
