// The body of leadsquad's CreateNote call: the lead, its note text and an attachment name.
public class a<TRelatedProspectId, TNote, TAttachmentName>
{
    public a(TRelatedProspectId RelatedProspectId, TNote Note, TAttachmentName AttachmentName)
    {
        this.RelatedProspectId = RelatedProspectId;
        this.Note = Note;
        this.AttachmentName = AttachmentName;
    }
    public TRelatedProspectId RelatedProspectId { get; }
    public TNote Note { get; }
    public TAttachmentName AttachmentName { get; }
}
