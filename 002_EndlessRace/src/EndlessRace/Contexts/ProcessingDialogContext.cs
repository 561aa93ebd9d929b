/*
 * Dialog whose back action hides it through the virtual Hide.
 */
using EZData;


namespace EndlessRace.Contexts
{

    public class ProcessingDialogContext : BaseDialog
    {
        public void OnBack()
        {
            Hide();
        }
    }
}
