#pragma warning disable 1591

namespace LicenceWatchClientCom.ServiceReference1 {
    
    /// <summary>
    /// Five independent strings with no required combination; the password is kept and returned as
    /// the same string that was assigned.
    /// </summary>
    public class LicenseDataRequest {
        
        private string userNameField;
        
        private string passwordField;
        
        private string compCodeField;
        
        private string programNameField;
        
        private string computerNameField;
        
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        public string CompCode
        {
            get
            {
                return this.compCodeField;
            }
            set
            {
                this.compCodeField = value;
            }
        }

        public string ProgramName {
            get {
                return this.programNameField;
            }
            set {
                this.programNameField = value;
            }
        }
        
        public string ComputerName {
            get {
                return this.computerNameField;
            }
            set {
                this.computerNameField = value;
            }
        }
    }

    /// <summary>
    /// A new instance, before any setter runs, has IsLicense false, IntervalSeconds and CountDays 0
    /// and Error null, so a reader cannot tell an unset value from a real false or zero.
    /// </summary>
    public class LicenseDataResponse {
        
        private bool isLicenseField;
        
        /// <summary>
        /// Any int is accepted, negative or zero included; nothing here limits the range.
        /// </summary>
        private int intervalSecondsField;
        
        private int countDaysField;
        
        /// <summary>
        /// No rule ties this to IsLicense, so an instance may carry an error text and IsLicense
        /// true at the same time.
        /// </summary>
        private string errorField;
        
        public bool IsLicense {
            get {
                return this.isLicenseField;
            }
            set {
                this.isLicenseField = value;
            }
        }
        
        public int IntervalSeconds {
            get {
                return this.intervalSecondsField;
            }
            set {
                this.intervalSecondsField = value;
            }
        }
        
        public int CountDays {
            get {
                return this.countDaysField;
            }
            set {
                this.countDaysField = value;
            }
        }
        
        public string Error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }

    }

    /// <summary>
    /// Pairs an error string with a System.Data.DataSet; despite the property name DataTableSet, it
    /// holds a whole DataSet rather than a single table.
    /// </summary>
    public class DataSetResponse {
        
        private string errorField;

        private System.Data.DataSet dataTableSetField;


        public string Error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }

        /// <summary>
        /// The setter stores the reference it is given, so later changes made to that DataSet
        /// through another reference show up here as well.
        /// </summary>
        public System.Data.DataSet DataTableSet
        { 
            get
            {
                return this.dataTableSetField;
            }
            set
            {
                this.dataTableSetField = value;
            }
        }

    }

    /// <summary>
    /// An admin name and password together with a separate user name; all three are plain strings
    /// with no checks.
    /// </summary>
    public class UserDataRequest
    {

        private string userNameAdminField;

        private string passwordAdminField;

        private string userNameField;

        public string UserNameAdmin
        {
            get
            {
                return this.userNameAdminField;
            }
            set
            {
                this.userNameAdminField = value;
            }
        }

        public string PasswordAdmin
        {
            get
            {
                return this.passwordAdminField;
            }
            set
            {
                this.passwordAdminField = value;
            }
        }

        public string UserName
        {
            get
            {
                return this.userNameField;
            }
            set
            {
                this.userNameField = value;
            }
        }
    }

    /// <summary>
    /// Repeats the admin name and password fields of UserDataRequest and adds the user's own
    /// credentials, several contact strings and a DataTable; the two classes share no base type, so
    /// each keeps its own copy of those fields.
    /// </summary>
    public class UserCard
    {

        private string userNameAdminField;

        private string passwordAdminField;

        private string userNameField;

        private string passwordField;

        private string cardCodeField;

        private string cardNameField;

        private string e_MailField;

        private string telField;

        /// <summary>
        /// Null until set; like DataTableSet, it keeps the assigned DataTable reference itself.
        /// </summary>
        private System.Data.DataTable dataTableCardDataField;

        public string UserNameAdmin
        {
            get
            {
                return this.userNameAdminField;
            }
            set
            {
                this.userNameAdminField = value;
            }
        }

        public string PasswordAdmin
        {
            get
            {
                return this.passwordAdminField;
            }
            set
            {
                this.passwordAdminField = value;
            }
        }

        public string UserName
        {
            get
            {
                return this.userNameField;
            }
            set
            {
                this.userNameField = value;
            }
        }

        public string Password
        {
            get
            {
                return this.passwordField;
            }
            set
            {
                this.passwordField = value;
            }
        }

        public string CardCode
        {
            get
            {
                return this.cardCodeField;
            }
            set
            {
                this.cardCodeField = value;
            }
        }

        public string CardName
        {
            get
            {
                return this.cardNameField;
            }
            set
            {
                this.cardNameField = value;
            }
        }

        public string E_Mail
        {
            get
            {
                return this.e_MailField;
            }
            set
            {
                this.e_MailField = value;
            }
        }

        public string Tel
        {
            get
            {
                return this.telField;
            }
            set
            {
                this.telField = value;
            }
        }

        public System.Data.DataTable DataTableCardData
        {
            get
            {
                return this.dataTableCardDataField;
            }
            set
            {
                this.dataTableCardDataField = value;
            }
        }


    }
}
#pragma warning restore 1591
