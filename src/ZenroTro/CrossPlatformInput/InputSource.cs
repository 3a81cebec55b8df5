/*
 * Contract for an input source that can be toggled, set up, shut down and driven frame by frame.
 */
namespace ZenroTro.CrossPlatformInput
{
    public interface InputSource
    {
        bool enabled { get; set; }

        int InitInput();
        int ExitInput();
        int EnterInputFrame();
        int ExitInputFrame();
    }
}
