/// <summary>
/// TalviRa_PolicyData 的控制項類別
/// </summary>
/// <remarks>
/// 自動產生的欄位。
/// 若要變更，請將宣告從設計工具檔案移至程式碼後置檔案。
/// </remarks>
public partial class TalviRa_PolicyData : System.Web.SessionState.IRequiresSessionState {
    /// <summary>
    /// Profile 屬性。
    /// </summary>
    /// <remarks>
    /// 自動產生的欄位。
    /// 若要變更，請將宣告從設計工具檔案移至程式碼後置檔案。
    /// </remarks>
    protected global::System.Web.Profile.DefaultProfile Profile {
        // The cast assumes the site uses the default profile type; if the profile section defines
        // properties, the runtime profile is a generated subclass, which still converts.
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance 屬性。
    /// </summary>
    /// <remarks>
    /// 自動產生的欄位。
    /// 若要變更，請將宣告從設計工具檔案移至程式碼後置檔案。
    /// </remarks>
    protected global::ASP.global_asax ApplicationInstance {
        // The cast throws if the running application object is not the compiled global_asax type.
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
