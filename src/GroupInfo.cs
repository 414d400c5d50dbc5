/*
 * Declares an empty class with no fields, methods or constructor.
 */
namespace SolveVan
{
    class GroupInfo
    {
    }
}
