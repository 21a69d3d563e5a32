using System;

namespace CYLAVIO.BRIVOBEX
{
    /// <summary>What the sign-in window collects: the account's e-mail and password.</summary>
    public class SignIn_VM
    {
        public SignIn_VM(bool codeSent)
        {
            CodeSent = codeSent;
        }

        public bool CodeSent { get; }
        public string Email { get; set; }
        public string Password { get; set; }
        public Action CloseAction { get; set; }
    }

    /// <summary>What the registration window collects; the machine id and the user's data come with it.</summary>
    public class ContactModel
    {
        public ContactModel(string mid, object userData, bool codeSent)
        {
            MID = mid;
            UserData = userData;
            CodeSent = codeSent;
        }

        public string MID { get; }
        public object UserData { get; }
        public bool CodeSent { get; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Parent { get; set; } = "";
        public string Password { get; set; }
        public string Phone { get; set; }
        public string FormID { get; set; }
        public Action CloseAction { get; set; }
    }

    /// <summary>The language window's choice, starting at the current language.</summary>
    public class Lang_VM
    {
        public Lang_VM(string currLanguage)
        {
            Language = currLanguage;
        }

        public string Language { get; set; }
        public Action CloseAction { get; set; }
    }
}

namespace CYLAVIO.BRIVOBEX
{
    public static class ValidationHelpers
    {
        /// <summary>Item1 is true when the password fails; Item2 is the message to show.</summary>
        public static (bool, string) ValidatePassword(string password) => (string.IsNullOrWhiteSpace(password), "vld_required");
    }
}
