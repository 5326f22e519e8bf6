/*
 * Lists three selector states: not opened yet, showing content, and closed already.
 */
namespace Dorvira.App.Controls.Selectors
{
    public enum SelectorState
    {
        NotOpenedYet,
        Content,
        ClosedAlready
    }
}
