using System;
using System.Collections.Generic;

// Message .. AfterSaveCls are copies of the classes built from 171_part/src/lsqlog.cs.
#if JSONCLASSES_COPY
/// <summary>
/// Id and RelatedId returned by the activity Create call.
/// </summary>
public class Message
{
    public string Id { get; set; }
    public string RelatedId { get; set; }
}

/// <summary>
/// Shape of the Create response. Json.NET maps JSON keys to these property names, so renaming a
/// property breaks the mapping.
/// </summary>
public class ActivityRootObject
{
    public string Status { get; set; }
    public Message Message { get; set; }
}



/// <summary>
/// Attribute and Value pair, the same shape as LeadDetail.
/// </summary>
public class PostNewLead
{
    public string Attribute { get; set; }
    public string Value { get; set; }
}

   
/// <summary>
/// One custom field of an activity. SchemaName is the CRM field key. Value is always sent as a JSON
/// string, so a duration of 125 goes as "125".
/// </summary>
public class Field
{
    public string SchemaName { get; set; }
    public string Value { get; set; }
}

/// <summary>
/// Body for the activity Create call. RelatedProspectId ties the activity to an existing lead.
/// </summary>
public class PostActivityRootObject
{
    public string RelatedProspectId { get; set; }
    /// <summary>
    /// An int, so it serializes as a JSON number, not a string.
    /// </summary>
    public int ActivityEvent { get; set; }
    public string ActivityNote { get; set; }
    /// <summary>
    /// Text formatted by the caller as yyyy-MM-dd HH:mm:ss.
    /// </summary>
    public string ActivityDateTime { get; set; }
    public List<Field> Fields { get; set; }
}


/// <summary>
/// One element of the array returned by the phone search. Only ProspectID is read. Json.NET ignores
/// keys that have no matching property and leaves missing ones null, so properties can be removed
/// or added without breaking parsing.
/// </summary>
public class SearchPhoneRootObject
{
    public string ProspectID { get; set; }
    public string ProspectAutoId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string EmailAddress { get; set; }
    /// <summary>
    /// Declared as object so any JSON type, including null, deserializes.
    /// </summary>
    public object Company { get; set; }
    public string Origin { get; set; }
    public string Phone { get; set; }
    public string Mobile { get; set; }
    public string Fax { get; set; }
    public string Website { get; set; }
    public string TimeZone { get; set; }
    public string Region { get; set; }
    public string JobTitle { get; set; }
    public string Source { get; set; }
    public string SourceMedium { get; set; }
    public string Notes { get; set; }
    public string SourceCampaign { get; set; }
    public string SourceContent { get; set; }
    public string DoNotEmail { get; set; }
    public string DoNotCall { get; set; }
    public string ProspectStage { get; set; }
    public string Grade { get; set; }
    public string Score { get; set; }
    public string Revenue { get; set; }
    public string EngagementScore { get; set; }
    public string TotalVisits { get; set; }
    public string PageViewsPerVisit { get; set; }
    public string AvgTimePerVisit { get; set; }
    public string RelatedProspectId { get; set; }
    public string ProspectActivityId_Min { get; set; }
    public string ProspectActivityDate_Min { get; set; }
    public string Web_Referrer { get; set; }
    public string Web_RefKeyword { get; set; }
    public string ProspectActivityId_Max { get; set; }
    public string ProspectActivityName_Max { get; set; }
    public string ProspectActivityDate_Max { get; set; }
    public string ImportTransactionId { get; set; }
    public string RelatedLandingPageId { get; set; }
    public string FirstLandingPageSubmissionId { get; set; }
    public string FirstLandingPageSubmissionDate { get; set; }
    public string OwnerId { get; set; }
    public string CreatedBy { get; set; }
    public string CreatedOn { get; set; }
    public string ModifiedBy { get; set; }
    public string ModifiedOn { get; set; }
    public string LeadConversionDate { get; set; }
    public string StatusCode { get; set; }
    public string StatusReason { get; set; }
    public string DeletionStatusCode { get; set; }
    public string IsLead { get; set; }
    public string mx_Street1 { get; set; }
    public string mx_Street2 { get; set; }
    public string mx_City { get; set; }
    public string mx_State { get; set; }
    public string mx_Country { get; set; }
    public string mx_Zip { get; set; }
    public string mx_Geography { get; set; }
    public string mx_DOB { get; set; }
    public string mx_Anniversary { get; set; }
    public string mx_FaceBookURL { get; set; }
    public string mx_TwitterURL { get; set; }
    public string mx_LinkedInURL { get; set; }
    public string JobTitleLevel { get; set; }
    public string mx_Date_1 { get; set; }
    public string mx_Date_2 { get; set; }
    public string mx_Date_3 { get; set; }
    public string mx_Date_4 { get; set; }
    public string mx_Location { get; set; }
    public string mx_Pincode { get; set; }
    public string mx_Grade { get; set; }
    public string mx_Grade_1 { get; set; }
    public string mx_Olark_Group { get; set; }
    public string mx_Page_Source { get; set; }
    public string mx_DRPDN { get; set; }
    public string mx_UTM_Term { get; set; }
    public string mx_UTM_Site { get; set; }
    public string mx_UTM_Device_Type { get; set; }
    public string mx_UTM_Network { get; set; }
    public string mx_College { get; set; }
    public string mx_CB_TEST { get; set; }
    public string mx_Date_test { get; set; }
    public string mx_Lead_Status { get; set; }
    public string mx_IsBuyer { get; set; }
    public string mx_Age { get; set; }
    public string mx_Product { get; set; }
    public string mx_Secondary_Email { get; set; }
    public string mx_Education_Board { get; set; }
    public string mx_Phone_Type { get; set; }
    public string mx_TimeTest { get; set; }
    public string mx_Test123 { get; set; }
    public string mx_test1 { get; set; }
    public string mx_State2 { get; set; }
    public string LastModifiedOn { get; set; }
    public string NotableEvent { get; set; }
    public string NotableEventdate { get; set; }
    public string SourceReferrer { get; set; }
    public string LastVisitDate { get; set; }
    public string LeadAge { get; set; }
    public string PhotoUrl { get; set; }
    public string mx_Percentag { get; set; }
    public string TwitterId { get; set; }
    public string FacebookId { get; set; }
    public string LinkedInId { get; set; }
    public string SkypeId { get; set; }
    public string GTalkId { get; set; }
    public string GooglePlusId { get; set; }
    public string QualityScore01 { get; set; }
    public string mx_test_url { get; set; }
    public string mx_MSDD { get; set; }
    public string StageRottingFlagStatus { get; set; }
    public string StageRottingFlagMessage { get; set; }
    public string StageRottingFlagModifiedOn { get; set; }
    public string StageRottingFlagAdditionalInfo { get; set; }
    public string StageRottingFlagLevel { get; set; }
    public string MailingPreferences { get; set; }
    public string mx_first_dropdown { get; set; }
    public string mx_Perc2 { get; set; }
    public string mx_Second_dropdown { get; set; }
    public string OwnerIdName { get; set; }
    public string OwnerIdEmailAddress { get; set; }
    public string Groups { get; set; }
    public string CreatedByName { get; set; }
    public string ModifiedByName { get; set; }
    public string CreatedByName1 { get; set; }
    public string ModifiedByName1 { get; set; }
    public string OwnerIdEmailAddress1 { get; set; }
    public string OwnerIdName1 { get; set; }
    public string Total { get; set; }
    public string CanUpdate { get; set; }
}

/// <summary>
/// Body for LogCallComplete. Every member is a string, so times and the duration are sent as JSON
/// strings.
/// </summary>
public class AfterSaveCls
{
    public string SourceNumber { get; set; }
    public string DestinationNumber { get; set; }
    public string DisplayNumber { get; set; }
    public string StartTime { get; set; }
    public string EndTime { get; set; }
    public string CallDuration { get; set; }
    public string Status { get; set; }
    public string CallNotes { get; set; }
    public string ResourceURL { get; set; }
    public string Direction { get; set; }
    public string CallSessionId { get; set; }
    public string AgentName { get; set; }
}

#endif
/// <summary>
/// One Attribute and Value pair in the LeadDetails list of CreateCustom.
/// </summary>
public class LeadDetail
{
    public string Attribute { get; set; }
    public string Value { get; set; }
}

/// <summary>
/// Activity part of CreateCustom. It has no RelatedProspectId because the lead is described by
/// LeadDetails in the same request.
/// </summary>
public class Activity
{
    public int ActivityEvent { get; set; }
    public string ActivityNote { get; set; }
    public string ActivityDateTime { get; set; }
    public List<Field> Fields { get; set; }
}

/// <summary>
/// CreateCustom body, which carries the lead and its activity in one request.
/// </summary>
public class RootCreateCustom
{
    public List<LeadDetail> LeadDetails { get; set; }
    public Activity Activity { get; set; }
}
