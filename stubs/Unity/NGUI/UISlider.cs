// Stands in for NGUI's UISlider: a progress bar the player could drag (its value is all that is used).
public class UISlider : UIProgressBar
{
}
