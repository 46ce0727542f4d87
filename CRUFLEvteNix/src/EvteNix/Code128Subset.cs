/*
 * Enumerates Code 128 character subsets; zero stands for automatic selection.
 */
namespace EvteNix
{
    enum Code128Subset
    {
        Auto = 0,
        SubsetA = 1,
        SubsetB = 2,
        SubsetC = 3,
    }
}
