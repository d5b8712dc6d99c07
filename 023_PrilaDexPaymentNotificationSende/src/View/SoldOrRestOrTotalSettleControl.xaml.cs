/*
 * Declares the handler signature for a cancel event that carries CanceledEventArgs.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.PaymentNotificationSender.View
{
    public delegate void CanceledEventHandler(object sender, CanceledEventArgs e);
}
