/*
 * A named family holding a collection of members; it points each added member's Parent back to
 * itself so that member paths include the family name.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace SilverlightApplication1
{
    public class Family : BaseItem
    {
        public Family()
        {
            Members = new ObservableCollection<Member>();
            Members.CollectionChanged += new NotifyCollectionChangedEventHandler(Members_CollectionChanged);
        }

        void Members_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(e.Action == NotifyCollectionChangedAction.Add)
            {
                // On an Add, the first new item's Parent is set to this family; removals leave
                // Parent unchanged.
                IPath p = e.NewItems[0] as IPath;
                p.Parent = this;
            }
        }

        ObservableCollection<Member> m_Members;
        public ObservableCollection<Member> Members
        {
            get
            {
                return m_Members;
            }
            set
            {
                m_Members = value;
            }
        }
    }
}
