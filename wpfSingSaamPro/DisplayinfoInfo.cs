/*
 * Holds display settings as plain state: a list of WPF Image controls, a FontProperties value and
 * six GridLength values. Each property reads and writes its backing field directly, with no checks
 * and no change notification, so a binding will not see later writes.
 */
using System.Collections.Generic;
using Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace wpf_Sing_Saam_Pro
{
	public class DisplayinfoInfo
	{
		/// <summary>
		/// The setter keeps the caller's list itself, so later changes to that list show through
		/// screenShots.
		/// </summary>
		private List<Image> m_screenShots;

		private FontProperties m_fontInfo;
        
        private GridLength Top_;
        private GridLength Bottom_;
        private GridLength left_;
        private GridLength right_;
        private GridLength DispH_;
        private GridLength DispW_;

        public List<Image> screenShots
        {
            get { return this.m_screenShots; }
            set { this.m_screenShots = value; }
        }
        public FontProperties MyFontInfo
		{
			get { return this.m_fontInfo; }
			set { this.m_fontInfo = value; }
		}
        
        public GridLength Top
        {
            get { return this.Top_; }
            set { this.Top_ = value; }
        }
        public GridLength Bottom
        {
            get { return this.Bottom_; }
            set { this.Bottom_ = value; }
        }
        public GridLength left
        {
            get { return this.left_; }
            set { this.left_ = value; }
        }
        public GridLength right
        {
            get { return this.right_; }
            set { this.right_ = value; }
        }
        public GridLength DispH
        {
            get { return this.DispH_; }
            set { this.DispH_ = value; }
        }
        public GridLength DispW
        {
            get { return this.DispW_; }
            set { this.DispW_ = value; }
        }

    }
}
