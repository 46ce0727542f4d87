/*
 * Option sets choosing a Code 128 subset and how GS1 text is laid out.
 */
namespace EvteNix
{
    enum Code128Subset
    {
        Auto,
        SubsetA,
        SubsetB,
        SubsetC
    }

    public enum Gs1AiTextFormat
    {
        None,
        Parentheses,
        ParenthesesAndSpaces,
        GroupByFour
    }
}
