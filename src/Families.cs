/*
 * Sample tree data: a collection of two families, Simpsons with five members and Flanders with
 * four.
 */
using System.Collections.ObjectModel;

namespace SilverlightApplication1
{
    public class Families : ObservableCollection<Family>
    {
        public Families()
        {
            Family f1 = new Family() { Name = "Simpsons" };
            Member m11 = new Member() { Name = "Homer" };
            Member m12 = new Member() { Name = "Marge" };
            Member m13 = new Member() { Name = "Bart" };
            Member m14 = new Member() { Name = "Lisa" };
            Member m15 = new Member() { Name = "Maggie" };

            // Adding each member to Members triggers Family's collection handler, which sets the
            // member's Parent to the family, so paths like "Simpsons|Homer" resolve.
            f1.Members.Add(m11);
            f1.Members.Add(m12);
            f1.Members.Add(m13);
            f1.Members.Add(m14);
            f1.Members.Add(m15);

            // Each family is added to this collection only after its members have been filled in.
            this.Add(f1);

            Family f2 = new Family() { Name = "Flanders" };
            Member m21 = new Member() { Name = "Ned" };
            Member m22 = new Member() { Name = "Maude" };
            Member m23 = new Member() { Name = "Todd" };
            Member m24 = new Member() { Name = "Rod" };

            f2.Members.Add(m21);
            f2.Members.Add(m22);
            f2.Members.Add(m23);
            f2.Members.Add(m24);

            this.Add(f2);
        }
    }
}
