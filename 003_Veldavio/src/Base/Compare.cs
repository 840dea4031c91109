/*
 * Declares the public class Compare, which has no members.
 */
namespace Veldavio.Base 
{
    public class Compare
    {
    }
}
