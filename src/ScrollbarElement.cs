/// <summary>
/// Data item for the loop scroll bar, wrapping a single SkinElement.
/// </summary>
public class ScrollbarElement
{
    public SkinElement Element;
}
