/*
 * Base for the tree's data items: it holds a Name that raises PropertyChanged when it changes and
 * a Parent link through IPath, from which a pipe-separated path of names is built.
 */
using System;
using System.ComponentModel;

namespace SilverlightApplication1
{
    public class BaseItem : INotifyPropertyChanged, IPath
    {
        public BaseItem()
        {
            Name = "New Name";
        }
        string name;

        public override string ToString()
        {
            return this.Name;
        }

        private IPath _parent;
        public IPath Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// Recurses up the Parent chain, joining each ancestor's ToString (its Name) with |. Homer
        /// under Simpsons gives "Simpsons|Homer", and an item with no parent gives just its own
        /// name.
        /// </summary>
        public string GetFullPath()
        {
            if (Parent != null)
                return Parent.GetFullPath() + "|" + this.ToString();
            else return this.ToString(); 
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Setting the same name again raises no PropertyChanged.
                if (name != value)
                {
                    name = value;
                    OnNotifyPropertyChanged("Name");
                }
            }
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;        

        private void OnNotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
    
    /// <summary>
    /// Lets an item reach its parent and build its path without knowing the parent's concrete type.
    /// </summary>
    public interface IPath
    {
        string GetFullPath();

        IPath Parent
        {
            get;
            set;
        }
    }
}
