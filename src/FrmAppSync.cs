namespace SolveVan
{
    static class FrmAppSync
    {
    }
}
