namespace SolveVan
{
    /// <summary>
    /// The "System Configuration" page shown from the main window's support icon.
    /// </summary>
    class InfoAbout : AboutUs
    {
    }
}
