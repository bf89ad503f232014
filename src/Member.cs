/*
 * Family member item; all its behaviour comes from BaseItem.
 */
namespace SilverlightApplication1
{
    public class Member : BaseItem
    {
    }    
}
