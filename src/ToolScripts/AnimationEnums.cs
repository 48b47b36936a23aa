/*
 * Choices for how a tool animation repeats and which transform property it changes.
 */
namespace ToolScripts
{
    public enum LoopType
    {
        Once,
        Loop,
        PingPong
    }

    public enum AnimationType
    {
        Move,
        Rotate,
        Scale
    }
}
