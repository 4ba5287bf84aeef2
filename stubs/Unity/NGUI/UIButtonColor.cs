// Stands in for NGUI's UIButtonColor: the base of UIButton (its colour changes have no art to change here).
public class UIButtonColor : UIWidgetContainer
{
}
