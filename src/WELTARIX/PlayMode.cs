/*
 * Preview and Record play modes.
 */
namespace WELTARIX
{
    public enum PlayMode
    {
        Preview,
        Record
    }
}
