/*
 * Status indicator states: none, working, error or info.
 */
namespace PrilaDex
{
    public enum StatusState
    {
        None,
        Work,
        Error,
        Info
    }
}
