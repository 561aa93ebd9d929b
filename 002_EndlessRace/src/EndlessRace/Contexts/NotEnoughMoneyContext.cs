/*
 * Plain dialog that uses BaseDialog's title, text and visibility unchanged.
 */
using EZData;


namespace EndlessRace.Contexts
{

    public class NotEnoughMoneyContext : BaseDialog
    {
    }

}
