namespace TalreLin.School
{
    /// <summary>Ticked by the app every frame; no number sound is queued in this slice, so a tick does nothing.</summary>
    public static class NbrSoundMgr
    {
        public static void Update()
        {
        }
    }
}
