namespace EvteNix
{
    enum Gs1AiTextFormat
    {
        Standard = 0,
        Format2 = 1,
        Format3 = 2,
        Format4 = 3,
    }
}
