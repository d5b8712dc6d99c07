/*
 * An element that states the minimal size it needs.
 */
using System.Drawing;

namespace PrilaDex
{
    public interface ISizeControlledElement
    {
        Size MinimalRequiredSize { get; }
    }
}
