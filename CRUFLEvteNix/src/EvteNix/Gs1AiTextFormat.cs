/*
 * Names four GS1 AI display text formats, with None as zero.
 */
namespace EvteNix
{
    enum Gs1AiTextFormat
    {
        None = 0,
        Parentheses = 1,
        ParenthesesAndSpaces = 2,
        GroupByFour = 3,
    }
}
