/*
 * Runs account workflows for any User-derived entity: creating users with a processed password and
 * activation codes, issuing and checking reset tokens, changing passwords and activating accounts.
 * The base component handles the users, and three more components built on the same unit of work
 * handle reset tokens, password records and account records. The reset flow runs in order:
 * GenerateResetCode stores a token, VerifyCode checks it, and ResetPassword verifies again before
 * it patches the linked password. Each method returns a ServiceResult, usually built with CloneTo
 * from the last lookup or patch, so that result's status and errors reach the caller.
 */
using DataContext.EF.Library.Interfaces;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading.Tasks;
using LANBERO.Subscriber.Individual.Models;
using System.Linq.Expressions;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.Models.Enums;
using Utilities;
using Data.SQL.Service;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Domain.Service.Extensions;

namespace LANBERO.Subscriber.Individual.Services
{
    /// <summary>
    /// T must derive from User, so the Email, FirstName, UserAccount and UserPassword properties
    /// used below exist on every T.
    /// </summary>
    public abstract class UserServiceBase<T> : ServiceComponent<T> where T : User
    {
        /// <summary>
        /// Reset, password and account records are read and patched here rather than through the
        /// base component, which is typed to T.
        /// </summary>
        private readonly ServiceComponent<UserResetToken> resetTokenComponent;
        private readonly ServiceComponent<UserPassword> passwordComponent;
        private readonly ServiceComponent<UserAccount> accountComponent;


        /// <summary>
        /// All three helper components get the same unitOfWork passed to the base, so they work
        /// through one shared context.
        /// </summary>
        public UserServiceBase(IUnitOfWork<DataContext.EF.Library.EntityDatabaseContext> unitOfWork):base(unitOfWork)
        {
            resetTokenComponent = new ServiceComponent<UserResetToken>(unitOfWork);
            passwordComponent = new ServiceComponent<UserPassword>(unitOfWork);
            accountComponent = new ServiceComponent<UserAccount>(unitOfWork);
        }

        /// <summary>
        /// Makes the base class's GetDbSet public for any entity type the context maps.
        /// </summary>
        public DbSet<TEntity> GetDbSet<TEntity>() where TEntity : class 
        {
            return base.GetDbSet<TEntity>();
        }

        public override Task<ServiceResult<Guid>> CreateAsync(T entity)
        {
            //hash password
            if (entity.UserPassword != null)
            {
                // Only a password record with no Id yet is processed, so a record that already has
                // an Id is stored with its Password as given.
                if (entity.UserPassword.Id == Guid.Empty)
                {
                    entity.UserPassword.Password = entity.UserPassword.Password.BCryptHashPassword();
                }

                // This check sits inside the password check, so a user created without a
                // UserPassword gets no activation or OTP code, even if the account is not
                // activated.
                if (entity.UserAccount != null && !entity.UserAccount.AccountActivated)
                {
                    entity.UserAccount.ActivationCode = CodeGeneratorUtility.GetCode("REG", 12, true, 3);
                    entity.UserAccount.OTPCode = OtpUtility.GetOTPCode(4);
                }
            }
            return base.CreateAsync(entity);
        }

        public async Task<ServiceResult<ForgotPasswordToken>> GenerateResetCode(string email)
        {
            // The account is loaded with the user because the new token is keyed by the account's
            // Id, not the user's.
            ServiceResult<T> result = await GetAsync(x => x.Email == email,x=>x.Include(y=>y.UserAccount));

            // An unknown email, or a user with no account, returns the lookup's result with null
            // data and stores no token.
            if (result.Data == null || result.Data.UserAccount == null)
            {
                return result.CloneTo<ForgotPasswordToken>(null);
            }

            UserResetToken token = new UserResetToken
            {
                AccountId = result.Data.UserAccount.Id,
                ResetCode = CodeGeneratorUtility.GetCode("Pxw", 9, true, 5)
            };

            // The data returned carries the generated code and the user's details even if this
            // save failed, so callers must check the result's status.
            var savedCode = await resetTokenComponent.CreateAsync(token);

            return savedCode.CloneTo<ForgotPasswordToken>(new ForgotPasswordToken
            {
                ResetToken = token.ResetCode,
                Email = result.Data.Email?? "",
                FullName = result.Data.FirstName?? ""
            });

        }

        
        public async Task<ServiceResult<bool>> VerifyCode(string code)
        {
            ServiceResult<UserResetToken> fetchCode = await resetTokenComponent.GetAsync(x => x.ResetCode == code);
            if (fetchCode.Data == null)
            {
                // An unknown code adds a UI error to the lookup result, and the method returns
                // false.
                fetchCode.Errors.Add(new ServiceResultError()
                {
                    Code = "UI-Error",
                    Description = "Cannot verify reset request."
                });
                return fetchCode.CloneTo<bool>(false);
            }

            //Check if token is expired or has expired
            if (fetchCode.Data.Expired || (DateTimeOffset.UtcNow - fetchCode.Data.CreatedAtUTC).TotalHours > 24)
            {
                fetchCode.Succeeded = false;
                fetchCode.Errors.Add(new ServiceResultError()
                {
                    Code = "UI-Error",
                    Description = "Reset link has expired please request a new link."
                });
                return fetchCode.CloneTo<bool>(false);
            }
            return fetchCode.CloneTo<bool>(true);
        }

        public async Task<ServiceResult<PasswordChangedResult>> ResetPassword(string code, string password)
        {
            
            // Verification runs first, so an unknown or expired code stops here before any
            // password is touched.
            ServiceResult<bool> verifyCodeResult = await VerifyCode(code);
            if (!verifyCodeResult.Data)
            {
                return verifyCodeResult.CloneTo<PasswordChangedResult>(null);
            }

            // The token is fetched again with the account, user and password included, because
            // VerifyCode keeps only a bool.
            ServiceResult<UserResetToken> fetchCode = await resetTokenComponent.GetAsync(x=>x.ResetCode == code,x=>x.Include(x=>x.UserAccount).Include(y=>y.UserAccount.User).ThenInclude(y=>y.UserPassword));
            if (!fetchCode.Succeeded)
            {
                return fetchCode.CloneTo<PasswordChangedResult>(null);
            }
            // A blank password sets PasswordLocked to true while still storing BCryptHashPassword
            // of the empty string, so a password record is always written.
            ServiceResult<bool> updatePasswordResult = await passwordComponent.PatchAsync(fetchCode.Data.UserAccount.User.UserPassword, new
            {
                PasswordLocked = string.IsNullOrWhiteSpace(password),
                Password = (password ?? "").BCryptHashPassword()
            });

            // Expired is set on the token only when the patch reports true, so a failed change
            // leaves the code usable until it is 24 hours old.
            if (updatePasswordResult.Data)
            {
                fetchCode.Data.Expired = true;
                await resetTokenComponent.CreateAsync(fetchCode.Data);
            }

            // The result's status comes from the password patch. The name and email come from the
            // token's user.
            return updatePasswordResult.CloneTo(new PasswordChangedResult()
            {
                FullName = fetchCode.Data.UserAccount.User.FirstName ??  "",
                Email = fetchCode.Data.UserAccount.User.Email
            });
        }

        /// <summary>
        /// Changes the password of a user found by Id. The old and new passwords must be non-blank,
        /// and the new one must equal confirmPassword exactly. A null confirmPassword therefore
        /// fails whenever newPassword is set.
        /// </summary>
        public async Task<ServiceResult<AccountUpdateResult<bool>>> UpdatePassword(Guid userId, string oldPassword, string newPassword,string confirmPassword)
        {
            AccountUpdateResult<bool> resultData = new AccountUpdateResult<bool>();
            resultData.Result = false;

            if (string.IsNullOrWhiteSpace(oldPassword) || string.IsNullOrWhiteSpace(newPassword))
            {
                ServiceResult<AccountUpdateResult<bool>> errorResult = new ServiceResult<AccountUpdateResult<bool>>() { Data = resultData };
                errorResult.AddError(new ServiceResultError()
                {
                    Code = "UI-ERROR",
                    Description = "oldPassword and newPassword is required"
                });
                return errorResult;
            }

            if (newPassword != confirmPassword)
            {
                ServiceResult<AccountUpdateResult<bool>> errorResult = new ServiceResult<AccountUpdateResult<bool>>() { Data = resultData };
                errorResult.AddError(new ServiceResultError()
                {
                    Code = "UI-ERROR",
                    Description = "newPassword and confirmPassword do not match"
                });
                return errorResult;
            }

            ServiceResult<T> user = await GetAsync(x => x.Id == userId, x => x.Include(x => x.UserPassword).Include(y => y.UserAccount));
            
            // A missing user, or a user without an account, returns the lookup's result with
            // Result false.
            if (user.Data?.UserAccount == null)
            {
                resultData.Result = false;
                return user.CloneTo<AccountUpdateResult<bool>>(resultData);
            }

            //password doesnt exist || old password is not correct
            if (string.IsNullOrWhiteSpace(user.Data.UserPassword.Password) || 
                !(oldPassword ?? "").BCryptVerifyPassword(user.Data.UserPassword.Password))
            {
                resultData.Result = false;
                return user.CloneTo<AccountUpdateResult<bool>>(resultData);
            }

            // The new password is written only after the old one checks against the stored value
            // through BCryptVerifyPassword.
            ServiceResult<bool> updatePasswordResult = await passwordComponent.PatchAsync(user.Data.UserPassword, new
            {
                PasswordLocked = string.IsNullOrWhiteSpace(newPassword),
                Password = (newPassword ?? "").BCryptHashPassword()
            });

            resultData.Email = user.Data.Email ??  "";
            resultData.FullName = user.Data.FirstName ?? "";
            // Result mirrors the patch's Succeeded flag, not its Data.
            resultData.Result = updatePasswordResult.Succeeded;

            return updatePasswordResult.CloneTo(resultData);
        }

        /// <summary>
        /// Finds the user by the account's ActivationCode instead of by Id, and asks for no old
        /// password, so knowing the code is enough to set a new one.
        /// </summary>
        public async Task<ServiceResult<AccountUpdateResult<bool>>> UpdatePassword(string authCode, string password)
        {
            AccountUpdateResult<bool> resultData = new AccountUpdateResult<bool>();
            resultData.Result = false;
            if (string.IsNullOrWhiteSpace(authCode) || string.IsNullOrWhiteSpace(password))
            {
                ServiceResult<AccountUpdateResult<bool>> errorResult = new ServiceResult<AccountUpdateResult<bool>>() { Data = resultData };
                errorResult.AddError(new ServiceResultError()
                {
                    Code = "UI-ERROR",
                    Description = "password and authCode is required"
                });
                return errorResult;
            }
            // If several users share the code, GetAsync decides which one is returned.
            ServiceResult<T> user = await GetAsync(x => x.UserAccount.ActivationCode == authCode, x => x.Include(x => x.UserPassword).Include(y => y.UserAccount));

            if (user.Data?.UserAccount == null)
            {
                resultData.Result = false;
                return user.CloneTo<AccountUpdateResult<bool>>(resultData);
            }

            // An empty password cannot reach this patch, because the blank check above returns
            // first, so PasswordLocked is false here.
            ServiceResult<bool> updatePasswordResult = await passwordComponent.PatchAsync(user.Data.UserPassword, new
            {
                PasswordLocked = string.IsNullOrWhiteSpace(password),
                Password = (password ?? "").BCryptHashPassword()
            });

            resultData.Email = user.Data.Email ?? "";
            resultData.FullName = user.Data.FirstName ?? "";
            resultData.Result = updatePasswordResult.Succeeded;

            return updatePasswordResult.CloneTo(resultData);
        }


        /// <summary>
        /// Result is a flag set: it can combine Activated with RequirePassword, and None means the
        /// account was not confirmed as activated.
        /// </summary>
        public async Task<ServiceResult<AccountUpdateResult<AccoutActivationStatus>>> ActivateAccount(ActivateAccountDTO activateAccount)
        {
            ServiceResult<AccountUpdateResult<AccoutActivationStatus>> result = new ServiceResult<AccountUpdateResult<AccoutActivationStatus>>();
            
            AccountUpdateResult<AccoutActivationStatus> resultData = new AccountUpdateResult<AccoutActivationStatus>
            {
                Result = AccoutActivationStatus.None
            };

            ServiceResult<T> user = null;

            if (activateAccount.IsOtp)
            {
                // With IsOtp, both the OTP code and the activation code must match the same
                // account. Otherwise the activation code alone is enough.
                user = await GetAsync(x => x.UserAccount.OTPCode == activateAccount.OtpCode && x.UserAccount.ActivationCode == activateAccount.ActivationCode,
                x => x.Include(y => y.UserAccount).Include(x => x.UserPassword));
            }
            else
            {
                user = await GetAsync(x => x.UserAccount.ActivationCode == activateAccount.ActivationCode, x => x.Include(y => y.UserAccount).Include(x => x.UserPassword));
            }
            


            // No matching user returns the lookup's result with Result None, and no account is
            // changed.
            if (user.Data == null)
            {
                return user.CloneTo(resultData);
            }
            

            //update AccountActivate flag, clear the account lock and opt flag
            if (!user.Data.UserAccount.AccountActivated)
            {
                var updateAccountActivationFlag = await accountComponent.PatchAsync(user.Data.UserAccount, new
                {
                    AccountActivated = true,
                    AccountLocked = false,
                    OTPVerifiedAt = DateTimeOffset.UtcNow,
                    OTPUsed = false
                });
                // Activated is reported only if the loaded account entity shows AccountActivated
                // as true once the patch has run.
                resultData.Result = user.Data.UserAccount.AccountActivated? AccoutActivationStatus.Activated : AccoutActivationStatus.None;
                result = updateAccountActivationFlag.CloneTo(resultData);
            }else
            {
                // An account that is already active is reported as Activated, with Succeeded set
                // directly and no write.
                resultData.Result = AccoutActivationStatus.Activated;
                result.Data = resultData;
                result.Succeeded = true;
            }

            //check if password has been locked
            if (user.Data.UserPassword.PasswordLocked)
            {
                // Worked case: an active account whose password is locked returns Activated |
                // RequirePassword, telling the caller a password must still be set.
                resultData.Result |= AccoutActivationStatus.RequirePassword;
                result.Data = resultData;
            }
            //fill data if result has activated
            if (resultData.Result.HasFlag(AccoutActivationStatus.Activated))
            {
                // Email and name are filled only when Activated is among the flags, so a result of
                // RequirePassword alone leaves them empty.
                result.Data.Email = user.Data.Email;
                result.Data.FullName = user.Data.FirstName ?? "";
            }
                       
            return result;
        }
    }
}
