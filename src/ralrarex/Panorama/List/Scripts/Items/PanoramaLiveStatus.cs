/*
 * States of a live panorama item, from before it starts through replay.
 */
namespace ralrarex.Panorama.List.Scripts.Items
{
    public enum PanoramaLiveStatus
    {
        NotStarted,
        Started,
        End,
        WaitReplay,
        Replay
    }
}
