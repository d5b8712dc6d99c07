/*
 * Two directions, left and right, for moving between tab items.
 */
namespace PrilaDex.Handel.ApplicationLayer.Events
{
    public enum ChangeTabItemDirection { Left,  Right };  
}
