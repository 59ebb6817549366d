/*
 * Orders ListView rows by the text of one subitem column with String.Compare. For descending order
 * it swaps the two items instead of negating the result.
 */
using System;
using System.Collections;

namespace Restore
{
    // This class is an implementation of the 'IComparer' interface.
    public class ListViewItemComparer : IComparer
    {
        private int col;
        private bool bAsc;
        /// <summary>
        /// bAsc keeps its default of false here, so this constructor sorts column 0 in descending
        /// order.
        /// </summary>
        public ListViewItemComparer()
        {
            col = 0;
        }
        public ListViewItemComparer(int column, bool ascending)
        {
            col = column;
            bAsc = ascending;
        }
        /// <summary>
        /// Both arguments are cast to ListViewItem, and col must be a valid index in each item's
        /// SubItems. For example, column 3 needs at least four subitems.
        /// </summary>
        public int Compare(object x, object y)
        {
            if(bAsc){
                return String.Compare(((System.Windows.Forms.ListViewItem)x).SubItems[col].Text, ((System.Windows.Forms.ListViewItem)y).SubItems[col].Text);
            }else{
                return String.Compare(((System.Windows.Forms.ListViewItem)y).SubItems[col].Text, ((System.Windows.Forms.ListViewItem)x).SubItems[col].Text);    
            }
            
        }
    }

}
