// Stand-in for the mail client (Simple MAPI), a host program that cannot be had here. It answers
// as a machine with no mail client does: the mail is never sent, so every caller takes its own
// fallback.
public class MAPI
{
    /// <summary>The answer of a machine without a mail client; callers treat anything above 1 as failure.</summary>
    const int NoMailClient = 2;

    public bool AddAttachment(string path)
    {
        return true;
    }

    public bool AddRecipientTo(string email)
    {
        return true;
    }

    public int SendMailPopup(string subject, string body)
    {
        return NoMailClient;
    }
}
