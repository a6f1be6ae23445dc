using Xunit;

// 194_part: PULP/PULP.aspx, the caller's customer, login, app and payment details read from the linked MySQL server
// (MYSQLACCESS); its tables are made here, in the database that stands in for that server.
public class Part194Tests
{
    [Fact]
    public void CallersAppsAndPaymentsAreShown()
    {
        if (Site.Query("SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'author'").Rows.Count == 0)
            foreach (var sql in new[] {
            "CREATE TABLE author (id int, custid varchar(20), First_Name varchar(50), Last_Name varchar(50), Email_address varchar(100), Alternate_Email varchar(100), Organisation_Name varchar(100), Organisation_Size varchar(20), Country varchar(50), PinCode varchar(10), street varchar(100), City varchar(50), State varchar(50), Mobile varchar(20), Phone_No varchar(20), Website varchar(100), Fax varchar(20), created datetime)",
            "CREATE TABLE app_data (id int, summary varchar(100), author_id int, category int, type_app int, plan_id int, published int, created datetime, updated datetime, plan_expiry_date datetime)",
            "CREATE TABLE category (id int, NAME varchar(50))",
            "CREATE TABLE app_type (id int, NAME varchar(50))",
            "CREATE TABLE plans (id int, plan_name varchar(50), validity_in_days int)",
            "CREATE TABLE author_payment (id int, app_id int, plan_id int, payment_done int, author_id int, master_payment_id int)",
            "CREATE TABLE author_payment_details (author_payment_id int, payment_type_id int)",
            "CREATE TABLE payment_type (id int)",
            "CREATE TABLE master_payment (id int, order_id varchar(30))",
            "INSERT INTO author VALUES (1941, 'C194', 'Meena', 'Rao', 'meena@example.com', '', 'Rao Books', '10', 'India', '411001', 'MG Road', 'Pune', 'MH', '9819400194', '', '', '', '2026-01-02')",
            "INSERT INTO app_data VALUES (71, 'Story App', 1941, 1, 1, 1, 1, '2026-01-05', '2026-02-01', '2027-01-05')",
            "INSERT INTO category VALUES (1, 'Books')",
            "INSERT INTO app_type VALUES (1, 'Android')",
            "INSERT INTO plans VALUES (1, 'Gold', 365)",
            "INSERT INTO master_payment VALUES (5, 'ORD194')",
            "INSERT INTO author_payment VALUES (9, 71, 1, 1, 1941, 5)",
            }) Site.Query(sql);

        var site = new Site();
        Assert.Contains("Phone No. Required !!", site.Get("PULP/PULP.aspx"));
        site.Get("PULP/PULP.aspx?PhoneNo=9400194");
        Assert.Contains("<td>C194</td><td>1941</td><td>Meena</td>", site.Html);
        Assert.Contains("<option value=\"71\">Story App</option>", site.Html);
        site.PostBack(new() { ["ddlApp"] = "71" }, "ddlApp");
        Assert.Contains("<td>71</td><td>1941</td><td>Story App</td><td>Books</td><td>Android</td><td>Published</td><td>Gold</td>", site.Html);
        Assert.Contains("<td>ORD194</td><td>9</td><td>71</td><td>Gold</td><td>365</td><td>Yes</td>", site.Html);
    }
}
