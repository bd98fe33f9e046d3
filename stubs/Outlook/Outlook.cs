// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook): the types and
// members that ReverseGen uses, so that it builds. Outlook is a host program and is not rebuilt;
// ReverseGen reaches it through COM, which Mono does not have.
namespace Microsoft.Office.Interop.Outlook
{
    using System.Collections;

    public interface Application
    {
        NameSpace GetNamespace(string Type);
    }

    public interface NameSpace
    {
        Folders Folders { get; }
    }

    public interface Folders : IEnumerable
    {
    }

    public interface MAPIFolder
    {
        string Name { get; }

        Items Items { get; }
    }

    public interface Folder : MAPIFolder
    {
        Folders Folders { get; }
    }

    public interface Items : IEnumerable
    {
        Items Restrict(string Filter);
    }

    public interface Attachments : IEnumerable
    {
    }

    public interface Attachment
    {
        string DisplayName { get; }

        void SaveAsFile(string Path);
    }

    public interface ContactItem
    {
        string EntryID { get; }

        string FullName { get; }

        string CompanyName { get; }

        bool HasPicture { get; }

        Attachments Attachments { get; }

        string Business2TelephoneNumber { get; }

        string BusinessTelephoneNumber { get; }

        string CarTelephoneNumber { get; }

        string CompanyMainTelephoneNumber { get; }

        string Home2TelephoneNumber { get; }

        string HomeTelephoneNumber { get; }

        string MobileTelephoneNumber { get; }

        string OtherTelephoneNumber { get; }

        string PrimaryTelephoneNumber { get; }
    }
}
