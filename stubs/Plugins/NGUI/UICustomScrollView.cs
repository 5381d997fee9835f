// Stands in for UICustomScrollView, the project's scroll view add-on to NGUI (its source is not in the project); the
// list code only resets it, so it is the plain scroll view.
public class UICustomScrollView : UIScrollView
{
}
