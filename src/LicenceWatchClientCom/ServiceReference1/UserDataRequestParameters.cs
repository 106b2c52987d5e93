/*
 * Plain property bags: a user-card request that carries admin credentials with the user's contact
 * details, and its response with an error text, user ID and credentials.
 */
namespace LicenceWatchClientCom.ServiceReference1
{
    public class  UserDataRequestParameters
    {
        public string UserNameAdmin { get; set; }

        public string PasswordAdmin { get; set; }

        public string UserName { get; set; }

        public string CardName { get; set; }

        public string E_Mail { get; set; }

        public string Tel { get; set; }
    }


        public class InsertUpdateUserCardResponse 
    {
        public string Error { get; set; }
        public int IDUser { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
