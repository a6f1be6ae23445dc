// The JSON bodies quaravex.aspx posts to the CRM gateway: the caller's phone number for the contact look-up, and
// the encoded number the gateway decodes into a phone number.
public class Model_Phone_No<T>
{
    public T phone_no { get; set; }
    public Model_Phone_No(T phone_no) { this.phone_no = phone_no; }
}

public class Model_Hubspot<T>
{
    public T hubspot_number { get; set; }
    public Model_Hubspot(T hubspot_number) { this.hubspot_number = hubspot_number; }
}
