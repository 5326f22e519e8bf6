namespace Dorvira.PhoneServices
{
    /// <summary>
    /// The busy indicator of one page. Each IsBusy = true must be matched by an IsBusy = false;
    /// the page shows busy while any of them is open.
    /// </summary>
    public interface IGlobalBusyIndicatorManager
    {
        bool IsBusy { get; set; }
    }
}
