/*
 * Carries a user, account, credentials and JWT settings through a chain of authentication steps,
 * and collects their errors into one shared result that any step can mark failed.
 */
using JWTTokenHelper;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.API.Contexts
{
    public class UserValidationContext
    {
        public User User { get; set; }
        public UserAccount UserAccount { get; set; }
        public string Password { get; set; }
        public string HashedPassword {  get; set; }
        public string UserName { get; set; }
        public JwtConfig JwtConfig { get; set; }
        /// <summary>
        /// Appends one error to the shared result; it does not touch Succeeded or Data.
        /// </summary>
        internal void AddError(string code, string description)
        {
            this.ValidationResult.Errors.Add(new ServiceResultError
            {
                Code = code,
                Description = description
            });
        }

        protected void SetUser(User user) { this.User = user; }
        public void InvalidateContext() 
        { 
            // Clears success and data but keeps any errors already added.
            ValidationResult.Succeeded = false;
            ValidationResult.Data = null;
        }
        /// <summary>
        /// Created with each context, so every authentication run gets its own result; only code in
        /// this assembly can replace it.
        /// </summary>
        public ServiceResult<object> ValidationResult { get; internal set; } = new ServiceResult<object>();
    }
}
