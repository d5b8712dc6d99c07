/*
 * An open window, known by its id and title, that Activate brings forward.
 */
using System;

namespace PrilaDex
{
    public interface IOpenedWindow
    {
        Guid Id { get; }
        string Title { get; }
        void Activate();
    }
}
