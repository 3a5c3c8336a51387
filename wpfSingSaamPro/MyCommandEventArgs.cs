/*
 * Event arguments carrying an optional command; null when none is set.
 */
using System;

namespace wpf_Sing_Saam_Pro
{
    public class MyCommandEventArgs : EventArgs
    {
        public MyCommandEventArgs()
        {
        }
        public Commands? AdvancedControlCommand { get; set; }
    }
}
