/*
 * The three ribbon states, in the order setup reaches them.
 */
namespace RedmineToolBar.Utility
{
    public enum RibbonStatus
    {
        NOT_CONFIGURED,
        CONFIGURED,
        CONNECTED_TO_QUERY
    }
}
