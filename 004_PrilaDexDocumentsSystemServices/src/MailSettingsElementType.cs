/*
 * Declares a mail-configuration entry on top of SimpleListedDetailedElementType. It supplies only
 * a fixed identifier, a display name, a help keyword, an icon, and an enable state with Enable set
 * to true.
 */
using PrilaDex.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    public class MailSettingsElementType : SimpleListedDetailedElementType, IListedDetailedElementType
    {
        public Guid Identifier => new Guid("CDFF962C-340E-4623-A536-3EC77BACD433");

        public string Name => "Konfiguracja poczty";
        public string HelpKeyWordForList => "150139";
        public System.Drawing.Image ListImage => PublicImageResource.Send_16;
        public EnableState Enable => new EnableState() { Enable = true }; 

        public MailSettingsElementType() : base() { }
    }
}
