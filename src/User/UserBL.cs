/*
 * Handles user accounts on top of a user data-access object: sign-up, sign-in, logout, deletion,
 * password reset and change, profile reads and updates, contact (email and phone) verification,
 * saved locations, location lookup lists, user search and device registration. Most public methods
 * follow one shape: a private Validate... method returns an empty string when the request is
 * acceptable or an error message, a message becomes a Failure response with the InvalideRequest
 * code, and otherwise the call is passed to the DAL, whose response is returned. Sign-up and
 * sign-in also create a random authentication token and record the caller's device. Verification
 * flows create a token, let the DAL store it, then email or text it, often as an encrypted
 * "userId_token" string that the verify methods later decrypt and split. The DAL and email sender
 * belong to each instance, and the NLog logger is static and shared.
 */
using PrivoRo.Models.Common;
using PrivoRo.Models.DeviceInfo;
using PrivoRo.Models.ManageLocation;
using PrivoRo.Models.User;
using PrivoRo.Models.Beats;
using PrivoRo.Utilities;
using System;
using System.Collections.Generic;

namespace PrivoRo.BusinessLayer.User
{
    /// <summary>
    /// Stateless between calls apart from its two collaborators, so one instance can serve many
    /// requests in sequence; every result is wrapped in CommonServiceResponse with Result set to a
    /// ServiceResult value and Error_value filled on failure.
    /// </summary>
    public class UserBL
    {
        /// <summary>
        /// Every read and write of account data goes through this object; the constructor creates
        /// it, so each UserBL has its own.
        /// </summary>
        private DataAccessLayer.User.UserDAL _UserDAL;
        /// <summary>
        /// Used only by the three private email helpers; SMS goes through the static SMSSender
        /// instead.
        /// </summary>
        private EmailSender _EmailSender;

        /// <summary>
        /// Builds both collaborators eagerly, so a failure while constructing either one surfaces
        /// when UserBL is created rather than on first use.
        /// </summary>
        public UserBL()
        {
            _UserDAL = new DataAccessLayer.User.UserDAL();
            _EmailSender = new EmailSender();
        }

        /// <summary>
        /// This function used for user sign up
        /// </summary>
        /// <param name="_UserInformation">Request details of user sign up</param>
        /// <returns>CommonServiceResponse<SignUpSignInResult></returns>
        public CommonServiceResponse<SignUpSignInResult> UserSignUp(UserBasicInfoViewModel _UserInformation)
        {
            // Flow: validate, then ask the DAL whether the user name, account type and Facebook id
            // already match an account. An existing email account is a duplicate and fails; an
            // existing third-party account is treated as a sign-in and gets a token. Only when no
            // account matches is a new one created, and only new email accounts get a verification
            // mail, a second token and a device record.
            logger.Info("Business Logic engine: UserSignUp function called.");

            CommonServiceResponse<SignUpSignInResult> _ReturnResponse = new CommonServiceResponse<SignUpSignInResult>();
            string ValidatedData = string.Empty;
            // IsUserAlreadyExist fills UserId, CustomerId and AuthenticationToken through ref, so
            // their starting values matter only when the DAL leaves them untouched.
            long UserId = 0, CustomerId = 0;
            string AuthenticationToken = string.Empty;
            try
            {
                //validate request
                ValidatedData = ValidateUserSignUpData(_UserInformation);
                // Validators return string.Empty for a good request, so any other text, such as
                // "Username can not be blank.", goes back to the caller as the error text.
                if (ValidatedData != string.Empty)
                {
                    _ReturnResponse.Result = (int)ServiceResult.Failure;
                    _ReturnResponse.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ErrorCodes.InvalideRequest,
                        ErrorText = ValidatedData
                    };
                    return _ReturnResponse;
                }

                UserId = 0;
                CustomerId = 0;
                // Filled by the DAL; it decides below whether an existing third-party account is
                // handed a newly issued token or the one the lookup returned.
                bool isAlreadyVerifyed = false;
                //check account is not already exists
                _UserDAL.IsUserAlreadyExist(_UserInformation.UserName, _UserInformation.AccountType, _UserInformation.FacebookId, ref UserId, ref CustomerId, ref AuthenticationToken, ref isAlreadyVerifyed);
                // Both ids must be positive to count as an existing account; for example UserId 12
                // with CustomerId 0 falls through to the create-account branch.
                if (UserId > 0 && CustomerId > 0)
                {
                    // Email sign-up never signs an existing user in; the caller gets a failure and
                    // has to use UserSignIn instead. Result_value is left unset.
                    if (_UserInformation.AccountType.Equals(UserAccountType.Email))
                    {
                        _ReturnResponse.Result = (int)ServiceResult.Failure;
                        _ReturnResponse.Error_value = new CommonCustomError()
                        {
                            ErrorCode = (int)ErrorCodes.InvalideRequest,
                            ErrorText = "User account with this email already exist."
                        };
                    }
                    else
                    {
                        // For a verified third-party account a new token is issued, and the DAL's
                        // GetAuthenticationToken response replaces _ReturnResponse, so its Result
                        // decides the outcome checked below.
                        if (isAlreadyVerifyed)
                        {
                            // 32 uppercase hex characters from GenerateAuthenticationToken, handed
                            // to the DAL with the user id and account type.
                            AuthenticationToken = GenerateAuthenticationToken();
                            _ReturnResponse = _UserDAL.GetAuthenticationToken(UserId, _UserInformation.AccountType, AuthenticationToken);
                            if (_ReturnResponse.Result == (int)ServiceResult.Success)
                            {
                                try
                                {
                                    DeviceInfoViewModel _DeviceInfo = new DeviceInfoViewModel();
                                    _DeviceInfo.DeviceId = _UserInformation.DeviceToken;
                                    // The device type is lower-cased before comparing, so
                                    // "Android", "ANDROID" and "android" all map to Android and
                                    // "iOS" maps to iOS; any other text leaves DeviceType at the
                                    // model's default. A null DeviceType throws here and lands in
                                    // the inner catch.
                                    if (_UserInformation.DeviceType.ToLower() == "android")
                                    {
                                        _DeviceInfo.DeviceType = Models.Common.DeviceType.Android;
                                    }
                                    if (_UserInformation.DeviceType.ToLower() == "ios")
                                    {
                                        _DeviceInfo.DeviceType = Models.Common.DeviceType.iOS;
                                    }

                                    // Any exception from device mapping or from this update is
                                    // caught and logged just below, so a device problem never
                                    // turns a successful token issue into a failed sign-up.
                                    _UserDAL.UpdateDeviceInfo(_DeviceInfo, UserId);
                                }
                                catch (Exception _Exe)
                                {
                                    logger.Info(_UserInformation.DeviceType);
                                    logger.Info(_UserInformation.DeviceToken);
                                    logger.Error(_Exe);
                                }
                            }
                        }

                        // Two cases reach success: an unverified account, which returns the token
                        // that came back from IsUserAlreadyExist, or a verified one whose token
                        // update succeeded, which returns the new token. A verified account whose
                        // update failed keeps the DAL's failure response unchanged.
                        if (!isAlreadyVerifyed || _ReturnResponse.Result == (int)ServiceResult.Success)
                        {
                            // Result_value is replaced by a new SignUpSignInResult that holds only
                            // the token, so any other fields the DAL put in its result are dropped
                            // here.
                            _ReturnResponse.Result = (int)ServiceResult.Success;
                            _ReturnResponse.Result_value = new SignUpSignInResult() { AuthenticationToken = AuthenticationToken };
                        }
                    }
                }
                else
                {
                    // Both tokens are created before the DAL call because the DAL stores them with
                    // the new account; the verification token is later emailed as part of an
                    // encrypted link.
                    AuthenticationToken = GenerateAuthenticationToken();
                    string _VerificationToken = GenerateToken.GenerateSignupToken();

                    // The service token is logged only as a true/false presence flag, not as its
                    // value.
                    logger.Info("UserName: " + _UserInformation.UserName);
                    logger.Info("UserId: " + UserId.ToString());
                    logger.Info("FirstName: " + _UserInformation.FirstName);
                    logger.Info("LastName: " + _UserInformation.LastName);
                    logger.Info("Birthday: " + _UserInformation.Birthday);
                    logger.Info("Gender: " + _UserInformation.Gender.ToString());
                    logger.Info("ServiceToken given: " + !string.IsNullOrEmpty(_UserInformation.ServiceToken));
                    logger.Info("AccountType: " + _UserInformation.AccountType.ToString());

                    // UserId is still 0 here because no account matched. Later steps read
                    // _UserInformation.UserID after the DAL call, so the new id has to come back
                    // on this same object.
                    _UserInformation.UserID = UserId;
                    if (_UserInformation.AccountType.Equals(UserAccountType.Email))
                    {
                        // Email passwords are stored as the output of computeMD5String.
                        // UserSignIn, ResetPassword and ChangePassword run the same function, so
                        // stored and entered values compare equal only while they all use it.
                        // Other account types store an empty password.
                        _UserInformation.Password = GenerateCryptograhy.computeMD5String(_UserInformation.Password);
                    }
                    else
                    {
                        _UserInformation.Password = string.Empty;
                    }


                    //call DAL to do signup
                    _ReturnResponse = _UserDAL.UserSignUp(_UserInformation, AuthenticationToken, _VerificationToken);
                    // Logged after the DAL call so the id the DAL assigned is recorded.
                    logger.Info("UserID: " + _UserInformation.UserID.ToString());
                    // Any positive Result counts as created. Non-email accounts return the DAL's
                    // sign-up response as it is, without a second token or a device record.
                    if (_ReturnResponse.Result > 0)
                    {
                        // The mail's send result is not checked;
                        // SendSignupEmailVerificationNotification catches and logs its own errors,
                        // so a mail failure does not fail sign-up.
                        if (_UserInformation.AccountType.Equals(UserAccountType.Email))
                        {
                            //send email verification link
                            SendSignupEmailVerificationNotification(_UserInformation.UserName, _UserInformation.UserID, _VerificationToken);

                            // The token passed to UserSignUp above is superseded by this one. The
                            // GetAuthenticationToken response becomes the method's result, so the
                            // caller receives the token from this call rather than the one created
                            // at account creation.
                            AuthenticationToken = GenerateAuthenticationToken();
                            _ReturnResponse = _UserDAL.GetAuthenticationToken(_UserInformation.UserID, _UserInformation.AccountType, AuthenticationToken);
                            if (_ReturnResponse.Result == (int)ServiceResult.Success)
                            {
                                try
                                {
                                    DeviceInfoViewModel _DeviceInfo = new DeviceInfoViewModel();
                                    _DeviceInfo.DeviceId = _UserInformation.DeviceToken;
                                    // Same case-insensitive mapping as in the existing-account
                                    // branch: "android" or "ios", anything else keeps the default.
                                    if (_UserInformation.DeviceType.ToLower() == "android")
                                    {
                                        _DeviceInfo.DeviceType = Models.Common.DeviceType.Android;
                                    }
                                    if (_UserInformation.DeviceType.ToLower() == "ios")
                                    {
                                        _DeviceInfo.DeviceType = Models.Common.DeviceType.iOS;
                                    }

                                    // Uses the id the DAL set during sign-up; a failure here is
                                    // logged by the inner catch and does not change the token
                                    // response.
                                    _UserDAL.UpdateDeviceInfo(_DeviceInfo, _UserInformation.UserID);
                                }
                                catch (Exception _Exe)
                                {
                                    logger.Info(_UserInformation.DeviceType);
                                    logger.Info(_UserInformation.DeviceToken);
                                    logger.Error(_Exe);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception _Exe)
            {
                // Any exception, including one from validating a null request, becomes a generic
                // InternalServerError. Work already done before the throw, such as creating the
                // account, is not undone here.
                logger.Error(_Exe);
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InternalServerError,
                    ErrorText = "Error in user signup."
                };
            }

            return _ReturnResponse;
        }

        /// <summary>
        /// This function used to do signup verification
        /// </summary>
        /// <param name="_Request">VerificationViewModel</param>
        /// <returns>CommonServiceResponse<bool></returns>
        public CommonServiceResponse<bool> SignupVerification(VerificationViewModel _Request)
        {
            // The incoming token is the encrypted "userId_token" string built by
            // SendSignupEmailVerificationNotification. It is decrypted and split back into the
            // user id and the raw token before the DAL checks it.
            logger.Info("Business Logic engine: SignupVerification function called.");

            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            try
            {
                // Only checks that a token is present; decryption problems surface later as
                // exceptions.
                string ValidateData = ValidateSignupVerification(_Request);
                if (ValidateData != string.Empty)
                {
                    _ReturnResponse.Result = (int)ServiceResult.Failure;
                    _ReturnResponse.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ErrorCodes.InvalideRequest,
                        ErrorText = ValidateData
                    };
                    return _ReturnResponse;
                }

                // Example: if decryption yields "42_a1b2", UserId becomes 42 and VerificationToken
                // becomes "a1b2". Only the pieces before the first underscore and between the
                // first and second are used. A string with no underscore or a non-numeric first
                // part throws, and the catch below reports it as InternalServerError.
                string tokenString = GenerateCryptograhy.Decrypt(_Request.VerificationToken);
                // The request object is overwritten in place, so the caller's VerificationToken no
                // longer holds the encrypted form after this call.
                _Request.UserId = Convert.ToInt64(tokenString.Split('_')[0]);
                _Request.VerificationToken = Convert.ToString(tokenString.Split('_')[1]);
                // The DAL's response, with its own Result and Result_value, is returned as it is.
                _ReturnResponse = _UserDAL.SignupVerification(_Request);
            }
            catch (Exception _Exe)
            {
                logger.Error(_Exe);
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InternalServerError,
                    ErrorText = "Error in signup verification."
                };
            }

            return _ReturnResponse;
        }

        /// <summary>
        /// Unlike the sign-up methods there is no try/catch here, so DAL or token-generation
        /// exceptions propagate to the caller.
        /// </summary>
        public CommonServiceResponse<long> ResendSignupVerificationToken(UserBasicInfoViewModel _Request)
        {
            logger.Info(_Request.AccountType);
            CommonServiceResponse<long> _ReturnResponse = new CommonServiceResponse<long>();

            //validate request
            string ValidateData = ValidateResendSignupVerificationToken(_Request);
            if (ValidateData != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateData
                };
                return _ReturnResponse;
            }

            // This check applies to every account type, including DeviceToken, which the validator
            // let through without a user name; a blank name is therefore always rejected by the
            // time the DAL is reached.
            if (string.IsNullOrEmpty(_Request.UserName))
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = "User name can not be blank."
                };
                return _ReturnResponse;
            }


            // A new token is created on every resend and handed to the DAL, which stores it in
            // place of the earlier one and returns the user id in Result_value.
            string _verificationToken = GenerateToken.GenerateSignupToken();

            //call Dal
            _ReturnResponse = _UserDAL.ResendSignupVerificationToken(_Request, _verificationToken);

            // The Result_value user id from the DAL becomes the id inside the encrypted link. Only
            // email accounts are mailed, and the send result does not change the response.
            if (_ReturnResponse.Result > 0)
            {
                if (_Request.AccountType == UserAccountType.Email)
                {
                    //send email verification link
                    SendSignupEmailVerificationNotification(_Request.UserName, _ReturnResponse.Result_value, _verificationToken);
                }
            }
            return _ReturnResponse;
        }

        /// <summary>
        /// This function used for user sign in.
        /// </summary>
        /// <param name="_UserInformation">Sign in details</param>
        /// <returns>CommonServiceResponse<SignUpSignInResult></returns>
        public CommonServiceResponse<SignUpSignInResult> UserSignIn(UserBasicInfoViewModel _UserInformation)
        {
            // Handles email accounts only. Checks run in order: the account exists, it is
            // verified, it is not deleted, and the password hash matches. Only then is a new token
            // issued and the device recorded. Any other account type is refused.
            logger.Info("Business Logic engine: UserSignIn function called.");

            CommonServiceResponse<SignUpSignInResult> _ReturnResponse = new CommonServiceResponse<SignUpSignInResult>();
            try
            {
                //validate request
                string ValidateData = ValidateUserSignInData(_UserInformation);
                if (ValidateData != string.Empty)
                {
                    _ReturnResponse.Result = (int)ServiceResult.Failure;
                    _ReturnResponse.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ErrorCodes.InvalideRequest,
                        ErrorText = ValidateData
                    };
                    return _ReturnResponse;
                }

                if (_UserInformation.AccountType == UserAccountType.Email)
                {
                    // Looks the account up by user name and by account type cast to its integer
                    // value. An empty UserName in the returned model means no match.
                    UserBasicInfoViewModel _UserDetail = _UserDAL.GetUserBasicDetails(_UserInformation.UserName, (int)_UserInformation.AccountType);
                    // A missing account and a wrong password both produce the InvalideCredential
                    // code below, so the caller cannot tell them apart.
                    if (!string.IsNullOrEmpty(_UserDetail.UserName))
                    {
                        // Verification is checked before deletion, so an account that is both
                        // unverified and deleted reports AccountNotVerified.
                        if (!_UserDetail.IsAccountVerified)
                        {
                            _ReturnResponse.Result = (int)ServiceResult.Failure;
                            _ReturnResponse.Error_value = new CommonCustomError()
                            {
                                ErrorCode = (int)ErrorCodes.AccountNotVerified,
                                ErrorText = "User account is not verified yet."
                            };
                        }
                        else if (_UserDetail.Deleted == 1)
                        {
                            _ReturnResponse.Result = (int)ServiceResult.Failure;
                            _ReturnResponse.Error_value = new CommonCustomError()
                            {
                                ErrorCode = (int)ErrorCodes.AccountDeactivere,
                                ErrorText = "User account is inactive."
                            };
                        }
                        else
                        {
                            // Hashes the entered password with the function used at sign-up and
                            // compares with ordinal string equality, so the stored hash must match
                            // its exact output, including letter case.
                            if (GenerateCryptograhy.computeMD5String(_UserInformation.Password) == _UserDetail.Password)
                            {
                                // A new token is issued on every successful sign-in, and the
                                // GetAuthenticationToken response is what the caller receives.
                                string _authenticationToken = GenerateAuthenticationToken();
                                _ReturnResponse = _UserDAL.GetAuthenticationToken(_UserDetail.UserID, _UserInformation.AccountType, _authenticationToken);
                                if (_ReturnResponse.Result == (int)ServiceResult.Success)
                                {
                                    try
                                    {
                                        DeviceInfoViewModel _DeviceInfo = new DeviceInfoViewModel();
                                        _DeviceInfo.DeviceId = _UserInformation.DeviceToken;
                                        // Same device-type mapping as in UserSignUp; a failure
                                        // inside this block is only logged, and the sign-in result
                                        // stands.
                                        if (_UserInformation.DeviceType.ToLower() == "android")
                                        {
                                            _DeviceInfo.DeviceType = Models.Common.DeviceType.Android;
                                        }
                                        if (_UserInformation.DeviceType.ToLower() == "ios")
                                        {
                                            _DeviceInfo.DeviceType = Models.Common.DeviceType.iOS;
                                        }

                                        _UserDAL.UpdateDeviceInfo(_DeviceInfo, _UserDetail.UserID);
                                    }
                                    catch (Exception _Exe)
                                    {
                                        logger.Info(_UserInformation.DeviceType);
                                        logger.Info(_UserInformation.DeviceToken);
                                        logger.Error(_Exe);
                                    }
                                }
                            }
                            else
                            {
                                _ReturnResponse.Result = (int)ServiceResult.Failure;
                                _ReturnResponse.Error_value = new CommonCustomError()
                                {
                                    ErrorCode = (int)ErrorCodes.InvalideCredential,
                                    ErrorText = "Invalid credential."
                                };
                            }
                        }
                    }
                    else
                    {
                        _ReturnResponse.Result = (int)ServiceResult.Failure;
                        _ReturnResponse.Error_value = new CommonCustomError
                        {
                            ErrorCode = (int)ErrorCodes.InvalideCredential,
                            ErrorText = "Invalid credentials."
                        };
                    }

                }
                else
                {
                    // Third-party accounts get their token through UserSignUp's existing-account
                    // branch instead; this path reports them with the InternalServerError code.
                    _ReturnResponse.Result = (int)ServiceResult.Failure;
                    _ReturnResponse.Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ErrorCodes.InternalServerError,
                        ErrorText = "You can not called this service for any third party login."
                    };
                }
            }
            catch (Exception _Exe)
            {
                // Exceptions, for example from a null request or a DAL error, become a generic
                // InternalServerError failure.
                logger.Error(_Exe);
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InternalServerError,
                    ErrorText = "Error in authenticate user."
                };
            }

            return _ReturnResponse;
        }

        /// <summary>
        /// Rejects a null or empty token locally; whether the token exists or was already logged
        /// out is decided by the DAL's response.
        /// </summary>
        public CommonServiceResponse<bool> LogOutUser(string AccessToken)
        {
            logger.Info("Business Logic engine: LogOutUser function called.");
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            try
            {
                if (string.IsNullOrEmpty(AccessToken))
                {
                    _ReturnResponse.Result = (int)ServiceResult.Failure;
                    _ReturnResponse.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ErrorCodes.InvalideRequest,
                        ErrorText = "Access token can not be blank."
                    };
                    return _ReturnResponse;
                }

                _ReturnResponse = _UserDAL.LogOutUser(AccessToken);
            }
            catch (Exception _Exe)
            {
                logger.Error(_Exe);
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InternalServerError,
                    ErrorText = "Error in logout."
                };
            }

            return _ReturnResponse;
        }
        /// <summary>
        /// Same shape as LogOutUser: the account is identified only by the access token, and the
        /// DAL carries out and reports the deletion.
        /// </summary>
        public CommonServiceResponse<bool> DeleteAccount(string AccessToken)
        {
            logger.Info("Business Logic engine: DeleteAccount function called.");
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            try
            {
                if (string.IsNullOrEmpty(AccessToken))
                {
                    _ReturnResponse.Result = (int)ServiceResult.Failure;
                    _ReturnResponse.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ErrorCodes.InvalideRequest,
                        ErrorText = "Access token can not be blank."
                    };
                    return _ReturnResponse;
                }

                _ReturnResponse = _UserDAL.DeleteAccount(AccessToken);
            }
            catch (Exception _Exe)
            {
                logger.Error(_Exe);
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InternalServerError,
                    ErrorText = "Error in Delete Account."
                };
            }

            return _ReturnResponse;
        }
        /// <summary>
        /// Internal function uesed for common use
        /// </summary>
        /// <param name="AccessToken"></param>
        /// <returns>CommonServiceResponse<long></returns>
        public CommonServiceResponse<long> IsAuthenticationTokenValid(string AccessToken)
        {
            // No try/catch, so DAL exceptions reach the caller; a blank token fails here without a
            // DAL call, and otherwise the DAL's response is returned as it is.
            CommonServiceResponse<long> _ReturnResponse = new CommonServiceResponse<long>();
            if (string.IsNullOrEmpty(AccessToken))
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = "Access token can not be blank."
                };
                return _ReturnResponse;
            }

            return _UserDAL.IsAuthenticationTokenValid(AccessToken);
        }

        /// <summary>
        /// First step of password reset. The account named in the request must exist, must not be
        /// deleted, must be verified and must be an email account. A new token is then stored
        /// through CreateVerificationToken and mailed in plain form. VerifyResetPasswordToken
        /// checks it later, and ResetPassword writes the new password.
        /// </summary>
        public CommonServiceResponse<bool> VerifyUserDetails(UserVerificationViewModel _Request)
        {
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            string ValidatedString = ValidateVerifyUserDetails(_Request);
            if (ValidatedString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidatedString
                };
                return _ReturnResponse;
            }

            // No null check on the returned model and no try/catch, so a null result from the DAL
            // would throw to the caller.
            UserBasicInfoViewModel _UserDetail = _UserDAL.VerifyUserDetails(_Request);
            // Deletion is checked before verification here, the reverse of UserSignIn, so a
            // deleted unverified account reports AccountDeactivere.
            if (_UserDetail.Deleted == 1)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.AccountDeactivere,
                    ErrorText = "User account is deactivate."
                };
                return _ReturnResponse;
            }

            if (!_UserDetail.IsAccountVerified)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.AccountNotVerified,
                    ErrorText = "User account is not verified."
                };
                return _ReturnResponse;
            }

            // Returns the literal error code 105 rather than an ErrorCodes member.
            if (_UserDetail.AccountType != UserAccountType.Email)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = 105,
                    ErrorText = "You can not reset password because you are not signup with an email account."
                };
                return _ReturnResponse;
            }

            // The same generator as sign-up tokens; the value is stored by the DAL and mailed
            // without encryption.
            string _verificationToken = GenerateToken.GenerateSignupToken();

            // The DAL reports only true or false. On false the response is a Failure with no
            // Error_value, so the caller gets no error text.
            bool _result = _UserDAL.CreateVerificationToken(_UserDetail.UserID, (int)_UserDetail.AccountType, 2, _verificationToken);
            if (_result)
            {
                _ReturnResponse.Result = (int)ServiceResult.Success;
                _ReturnResponse.Result_value = _result;

                // Non-email accounts were already rejected above, so this condition holds whenever
                // it is reached. The mail's send result is not checked.
                if (_UserDetail.AccountType == UserAccountType.Email)//send email notification
                {
                    SendResetPasswordVerificationNotification(_UserDetail.UserName, _UserDetail.UserID, _verificationToken);
                }
            }
            else
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Result_value = _result;
            }

            return _ReturnResponse;
        }

        public CommonServiceResponse<bool> VerifyResetPasswordToken(ResetPasswordViewModel _Request)
        {
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            // Both user name and token must be present; whether the token matches is decided by
            // the DAL.
            string validateString = ValidateResetPasswordToken(_Request);
            if (validateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = validateString
                };
                return _ReturnResponse;
            }

            // The token is compared exactly as the user typed it, with no decryption, because the
            // reset mail carries the raw token.
            return _UserDAL.VerifyResetPasswordToken(_Request.UserName, _Request.Token);
        }
        /// <summary>
        /// Only user name and new password are validated. The password is hashed before the DAL
        /// call so that UserSignIn's hash comparison matches the stored value.
        /// </summary>
        public CommonServiceResponse<bool> ResetPassword(ResetPasswordViewModel _Request)
        {
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();

            string ValidateString = ValidateResetPassword(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            // Overwrites the request's password in place, so the caller's object holds the hash
            // after this call.
            _Request.Password = GenerateCryptograhy.computeMD5String(_Request.Password);
            _ReturnResponse = _UserDAL.ResetPassword(_Request);
            return _ReturnResponse;
        }

        /// <summary>
        /// UserId comes from the caller, not from the request. A new authentication token is
        /// created and passed with the hashed password, and the DAL's SignUpSignInResult response
        /// is returned.
        /// </summary>
        public CommonServiceResponse<SignUpSignInResult> ChangePassword(ResetPasswordViewModel _Request, long UserId)
        {
            CommonServiceResponse<SignUpSignInResult> _ReturnResponse = new CommonServiceResponse<SignUpSignInResult>();
            // Only user name and new password are checked here; any other checks are left to the
            // DAL.
            string ValidateString = ValidateChangePassword(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }
            string _authenticationToken = GenerateAuthenticationToken();
            _Request.Password = GenerateCryptograhy.computeMD5String(_Request.Password);
            _ReturnResponse = _UserDAL.ChangePassword(_Request, UserId, _authenticationToken);
            return _ReturnResponse;
        }

        /// <summary>
        /// No validation or logging; the DAL's profile response for UserId is returned directly.
        /// </summary>
        public CommonServiceResponse<UserViewModel> GetUserProfileDetail(long UserId)
        {
            return _UserDAL.GetUserProfile(UserId);
        }

        /// <summary>
        /// Only FirstName is required; every other profile field is forwarded to the DAL as
        /// received.
        /// </summary>
        public CommonServiceResponse<bool> UpdateUserProfileDetail(UserBasicInfoViewModel _Request, long UserId)
        {
            logger.Info("BL: UpdateUserProfileDetail");
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            string ValidateString = ValidateUpdateUserProfileDeatail(_Request);
            logger.Info("BL: validate");
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }
            logger.Info("call DAL");
            return _UserDAL.UpdateUserProfileDetail(_Request, UserId);
        }
        /// <summary>
        /// The profile to fetch is named by the request's ModuleId, and the caller's UserId is
        /// passed along to the DAL with it.
        /// </summary>
        public CommonServiceResponse<UserViewModel> GetOtherUserProfile(ModuleIdRequestModel _Request, long UserId)
        {
            CommonServiceResponse<UserViewModel> _ReturnResponse = new CommonServiceResponse<UserViewModel>();
            string ValidateString = ValidateGetOtherUserProfile(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            return _UserDAL.GetOtherUserProfile(_Request, UserId);
        }
        /// <summary>
        /// Adds an email address to a user's contacts. The DAL stores the address with a token and
        /// the caller's IP and returns the user's name through an out parameter. A positive Result
        /// triggers a mail whose link carries the encrypted "userId_token" pair, later read back by
        /// VerifyEmailVerificationCode.
        /// </summary>
        public CommonServiceResponse<long> CreateEmailIdWithVerificationCode(UserEmailIdViewModel _Request, long UserId, string IPAddress)
        {
            CommonServiceResponse<long> _ReturnResponse = new CommonServiceResponse<long>();
            string ValidateString = ValidateCreateEmailIdWithVerificationCode(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            // The phone-code generator is used for email tokens as well, so both contact kinds
            // share one token format.
            string _verificationToken = GenerateToken.GeneratePhoneVerificationToken();
            string UserName = string.Empty;
            _ReturnResponse=_UserDAL.CreateEmailIdWithVerificationCode(_Request, UserId, _verificationToken, IPAddress, out UserName);
            if (_ReturnResponse.Result > 0)
            {
                logger.Info("1");
                // The address from the request is the recipient, and the user name from the DAL
                // fills the template's --username-- placeholder.
                SendEmailVerificationNotification(_Request.EmailAddress, UserName, UserId, _verificationToken);
            }
            return _ReturnResponse;
        }

        /// <summary>
        /// Counterpart of CreateEmailIdWithVerificationCode: decrypts the link's token, splits it
        /// into user id and raw token, and has the DAL verify the contact. No caller user id is
        /// needed because the id travels inside the token.
        /// </summary>
        public CommonServiceResponse<bool> VerifyEmailVerificationCode(VerificationViewModel _Request)
        {
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            if (string.IsNullOrEmpty(_Request.VerificationToken))
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = "Token can not be blank."
                };
                return _ReturnResponse;
            }

            long _userId;
            string _token;
            try
            {
                // Example: a decrypted value of "42_1234" gives user id 42 and token "1234". A
                // value that cannot be decrypted, lacks an underscore or has a non-numeric id
                // throws, and the catch below reports InvalideRequest, unlike SignupVerification,
                // which reports the same failure as InternalServerError.
                string tokenString = GenerateCryptograhy.Decrypt(_Request.VerificationToken);
                _userId = Convert.ToInt64(tokenString.Split('_')[0]);
                _token = Convert.ToString(tokenString.Split('_')[1]);
            }
            catch (Exception _Exe)
            {
                logger.Error(_Exe);
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = "The verification code is not valid."
                };
                return _ReturnResponse;
            }
            // The fixed argument 4 is passed unchanged to VerifyUserContact; VerifyPhoneNumber
            // passes 3 for its case.
            return _UserDAL.VerifyUserContact(_token, _userId, 4);
        }


        /// <summary>
        /// Adds a phone number to the caller's contacts. The DAL stores it with a token and the
        /// caller's IP and returns the user name through an out parameter. A positive Result sends
        /// the token by SMS.
        /// </summary>
        public CommonServiceResponse<long> CreatePhoneNumberWithVerificationCode(UserPhoneViewModel _Request, long UserId, string IPAddress)
        {
            CommonServiceResponse<long> _ReturnResponse = new CommonServiceResponse<long>();
            string ValidateString = ValidateCreatePhoneNumberWithVerificationCode(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            string UserName = string.Empty;
            string _verificationToken = GenerateToken.GeneratePhoneVerificationToken();
            _ReturnResponse = _UserDAL.CreatePhoneNumberWithVerificationCode(_Request, UserId, _verificationToken, IPAddress, out UserName);
            if (_ReturnResponse.Result > 0)
            {
                logger.Info(UserName);
                logger.Info(_Request.CountryCode);
                // The SMS goes to the country code and number exactly as received in the request;
                // the send result does not change the response.
                SendPhoneNumberVerificationNotification(UserName, _Request.PhoneNumber, _Request.CountryCode, _verificationToken);
            }
            return _ReturnResponse;
        }

        /// <summary>
        /// Phone tokens arrive as typed from the SMS, with no encryption. The user is identified by
        /// the caller's UserId, which the DAL matches with the token.
        /// </summary>
        public CommonServiceResponse<bool> VerifyPhoneNumber(string _Token, long UserId)
        {
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            if (string.IsNullOrEmpty(_Token))
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = "Token can not be blank."
                };
                return _ReturnResponse;
            }

            return _UserDAL.VerifyUserContact(_Token, UserId, 3);
        }



        /// <summary>
        /// Passed straight to the DAL with no local check, so a zero ContactId is left for the DAL
        /// to handle.
        /// </summary>
        public CommonServiceResponse<bool> DeleteContactDetail(long ContactId, long UserId)
        {
            return _UserDAL.DeleteContactDetail(ContactId, UserId);
        }


        /// <summary>
        /// Validation requires a non-zero ContactId and a ContactType from 1 to 3 before the DAL
        /// sets the primary contact.
        /// </summary>
        public CommonServiceResponse<bool> SetPrimaryContactDetail(SetContactPrimaryViewModel _Request, long UserId)
        {
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            string ValidateString = ValidateSetPrimaryContactDetail(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            return _UserDAL.SetPrimaryContactDetail(_Request, UserId);
        }

        /// <summary>
        /// Uses the ContactIds string rather than ContactId; its format is whatever the DAL
        /// expects, since only emptiness is checked here.
        /// </summary>
        public CommonServiceResponse<bool> DeleteContactsDetail(SetContactPrimaryViewModel _Request, long UserId)
        {
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            string ValidateString = ValidateDeleteContactsDetail(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            return _UserDAL.DeleteContactsDetail(_Request, UserId);
        }

        /// <summary>
        /// Re-issues a contact verification token. Validation limits ContactType to 1 or 2. The DAL
        /// stores the new token and returns the stored phone number, country code and user name
        /// through out parameters, which decide where the notification goes.
        /// </summary>
        public CommonServiceResponse<bool> ResendContactVerification(SetContactPrimaryViewModel _Request, long UserId)
        {
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            string ValidateString = ValidateResendContactVerification(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }


            //generate verification token
            string _verificationToken = GenerateToken.GeneratePhoneVerificationToken();
            string UserName = string.Empty, phoneNumber = string.Empty, countryCode = string.Empty;

            //request DAL to update verification token
            _ReturnResponse = _UserDAL.RsendContactVerificationToken(_Request, UserId, _verificationToken, out phoneNumber, out countryCode, out UserName);

            // Only a positive DAL result sends anything, and the send result is not added to the
            // response.
            if (_ReturnResponse.Result > 0)
            {
                // Validation allows only 1 or 2, so ContactType 2 always takes the phone branch
                // below.
                if (_Request.ContactType == 1)//email id
                {
                    //do email verification
                    logger.Info("1");
                    // The UserName returned by the DAL is used as both the recipient address and
                    // the name in the mail, so for this contact type it must hold the email
                    // address.
                    SendEmailVerificationNotification(UserName, UserName, UserId, _verificationToken);
                }
                else
                {
                    //do phone number verification
                    logger.Info(UserName);
                    logger.Info(phoneNumber);
                    logger.Info(countryCode);
                    SendPhoneNumberVerificationNotification(UserName, phoneNumber, countryCode, _verificationToken);
                }
            }

            return _ReturnResponse;
        }

        /// <summary>
        /// No input and no validation; the DAL's region list is returned as it is.
        /// </summary>
        public CommonServiceResponse<List<RegionViewModel>> GetRegionList()
        {
            logger.Info("Business Layer: GetRegionList function called.");
            return _UserDAL.GetRegionList();
        }

        /// <summary>
        /// Country, state and city lookups share ValidateManageLocationRequest, which only refuses
        /// a ModuleId of 0 before the DAL filters by it.
        /// </summary>
        public CommonServiceResponse<List<CountryViewModel>> GetCountryList(FilterViewModel _Request, long UserId)
        {
            logger.Info("Business Layer: GetCountryList function called.");
            CommonServiceResponse<List<CountryViewModel>> _ReturnResponse = new CommonServiceResponse<List<CountryViewModel>>();
            string ValidateString = ValidateManageLocationRequest(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            return _UserDAL.GetCountryList(_Request, UserId);
        }

        /// <summary>
        /// Same check as GetCountryList; ModuleId must be non-zero before the DAL filters on it.
        /// </summary>
        public CommonServiceResponse<List<StateViewModel>> GetStateList(FilterViewModel _Request, long UserId)
        {
            logger.Info("Business Layer: GetStateList function called.");
            CommonServiceResponse<List<StateViewModel>> _ReturnResponse = new CommonServiceResponse<List<StateViewModel>>();
            string ValidateString = ValidateManageLocationRequest(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            return _UserDAL.GetStateList(_Request, UserId);
        }

        /// <summary>
        /// Same check as the other lookup lists; ModuleId must be non-zero before the DAL filters
        /// on it.
        /// </summary>
        public CommonServiceResponse<List<CityViewModel>> GetCityList(FilterViewModel _Request, long UserId)
        {
            logger.Info("Business Layer: GetCityList function called.");
            CommonServiceResponse<List<CityViewModel>> _ReturnResponse = new CommonServiceResponse<List<CityViewModel>>();
            string ValidateString = ValidateManageLocationRequest(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            return _UserDAL.GetCityList(_Request, UserId);
        }

        /// <summary>
        /// All address parts and non-zero coordinates are required before the DAL stores the
        /// location with the caller's IP. There is no try/catch, so a coordinate that
        /// Convert.ToDecimal cannot read throws to the caller.
        /// </summary>
        public CommonServiceResponse<long> AddUserLocation(UserLocationViewModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Layer: AddUserLocation function called.");
            CommonServiceResponse<long> _ReturnResponse = new CommonServiceResponse<long>();
            string ValidateString = ValidateAddUserLocation(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            return _UserDAL.AddUserLocation(_Request, UserId, IPAddress);
        }

        /// <summary>
        /// Returns the DAL's list for UserId with no local validation.
        /// </summary>
        public CommonServiceResponse<List<UserLocationViewModel>> GetUserLocationList(long UserId)
        {
            logger.Info("Business Layer: GetUserLocationList function called.");
            return _UserDAL.GetUserLocationList(UserId);
        }

        public CommonServiceResponse<bool> DeleteUserLocation(long LocationId, long UserId)
        {
            logger.Info("Business Layer: DeleteUserLocation function called.");
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            // Only 0 is refused; any other value, negative included, is passed to the DAL, which
            // scopes the delete by UserId.
            if (LocationId == 0)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = "LocationId can not be blank."
                };
                return _ReturnResponse;
            }

            return _UserDAL.DeleteUserLocation(LocationId, UserId);
        }

        /// <summary>
        /// Requires a request with a non-zero PageIndex and a non-empty search text in Filter.
        /// Paging and matching are done by the DAL.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<SearchUserViewModel>>> SearchUser(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            CommonServiceResponse<CommonPagingResultContainer<List<SearchUserViewModel>>> _ReturnResponse = new CommonServiceResponse<CommonPagingResultContainer<List<SearchUserViewModel>>>();
            string ValidateString = ValidateSearchUser(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            return _UserDAL.SearchUser(_Request, UserId);
        }
        /// <summary>
        /// Only DeviceId is required. DeviceType is forwarded as set by the caller, unlike sign-up
        /// and sign-in, which derive it from a text value.
        /// </summary>
        public CommonServiceResponse<bool> UpdateDeviceInfo(DeviceInfoViewModel _Request, long UserId)
        {
            CommonServiceResponse<bool> _ReturnResponse = new CommonServiceResponse<bool>();
            string ValidateString = ValidateUpdateDeviceInfo(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            return _UserDAL.UpdateDeviceInfo(_Request, UserId);
        }
        /// <summary>
        /// Looks up the user named by the request's UserId; the caller's own UserId is not
        /// forwarded to the DAL.
        /// </summary>
        public CommonServiceResponse<UserBasicInfoViewModel> GetUserInfoForBeatsExchange(BeatsExchangeUserDetailViewModel _Request, long UserId)
        {
            CommonServiceResponse<UserBasicInfoViewModel> _ReturnResponse = new CommonServiceResponse<UserBasicInfoViewModel>();
            string ValidateString = ValidateGetUserInfoForBeatsExchange(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            return _UserDAL.GetUserInfoForBeatsExchange(_Request.UserId);
        }
        /// <summary>
        /// Looks up a user by the numeric UserCode in the request, which must be non-zero.
        /// </summary>
        public CommonServiceResponse<UserViewModel> GetUserInfoForBeatsExchangeByCode(BeatsExchangeUserDetailViewModel _Request, long UserId)
        {
            CommonServiceResponse<UserViewModel> _ReturnResponse = new CommonServiceResponse<UserViewModel>();
            string ValidateString = ValidateGetUserInfoForBeatsExchangeByCode(_Request);
            if (ValidateString != string.Empty)
            {
                _ReturnResponse.Result = (int)ServiceResult.Failure;
                _ReturnResponse.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ErrorCodes.InvalideRequest,
                    ErrorText = ValidateString
                };
                return _ReturnResponse;
            }

            return _UserDAL.GetUserInfoForBeatsExchangeByCode(_Request.UserCode);
        }

        #region "Private Functions"
        /// <summary>
        /// Fills 16 bytes from the platform's cryptographic random generator and renders them as
        /// hex. BitConverter.ToString gives uppercase pairs joined by hyphens, for example bytes
        /// 0x0A and 0xFF become "0A-FF", and removing the hyphens leaves "0AFF", so a full token is
        /// 32 characters.
        /// </summary>
        private static string GenerateAuthenticationToken()
        {
            byte[] _TokenBytes = new byte[16];
            using (System.Security.Cryptography.RandomNumberGenerator _Generator = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                _Generator.GetBytes(_TokenBytes);
            }
            return BitConverter.ToString(_TokenBytes).Replace("-", string.Empty);
        }

        /// <summary>
        /// Checks only presence of user name and new password, in that order; the first missing
        /// field's message is returned.
        /// </summary>
        private string ValidateChangePassword(ResetPasswordViewModel _Request)
        {
            if (string.IsNullOrEmpty(_Request.UserName))
            {
                return "UserName can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.Password))
            {
                return "Password can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// Sends the sign-up verification mail and returns whether EmailSender reported success;
        /// any exception is logged and yields false. The XML file named by the EmailContentFilePath
        /// setting is read on every call. The row whose EmailId is "1" supplies subject and body.
        /// If no row matches, both stay empty and an empty mail is still sent.
        /// </summary>
        private bool SendSignupEmailVerificationNotification(string _emailTo, long _userId, string _verificationToken)
        {
            try
            {
                List<string> _ToEmail = new List<string>();
                _ToEmail.Add(_emailTo);
                string _MailSubject = string.Empty, _MailContent = string.Empty;

                System.Data.DataSet _EmailContentXML = new System.Data.DataSet();
                // A missing setting or unreadable file throws and is caught below, so callers see
                // false rather than an exception.
                _EmailContentXML.ReadXml(System.Configuration.ConfigurationSettings.AppSettings["EmailContentFilePath"].ToString());
                // Tables["EmailContent"] is null when the XML has no such element, which makes the
                // Rows access throw into the catch below.
                for (int i = 0; i < _EmailContentXML.Tables["EmailContent"].Rows.Count; i++)
                {
                    if (_EmailContentXML.Tables["EmailContent"].Rows[i]["EmailId"].ToString() == "1")
                    {
                        _MailSubject = _EmailContentXML.Tables["EmailContent"].Rows[i]["EmailSubject"].ToString();
                        _MailContent = _EmailContentXML.Tables["EmailContent"].Rows[i]["EmailBody"].ToString();
                        break;
                    }
                }

                string _verificationLink = string.Empty;
                // The link parameter is the encrypted "userId_token" string that
                // SignupVerification decrypts and splits on '_'; for example user 42 and token
                // "abc" encrypt "42_abc".
                _verificationLink = GenerateCryptograhy.Encrypt(_userId.ToString() + "_" + _verificationToken);

                _MailSubject = _MailSubject.Replace("--username--", _emailTo);
                // The AppURL setting is concatenated with the path without a separator, so the
                // setting has to end with its own slash for the link to be well formed.
                _MailContent = _MailContent.Replace("--verificationlink--", System.Configuration.ConfigurationSettings.AppSettings["AppURL"].ToString() + "Verification/SignUpVerification?id=" + _verificationLink);
                _MailContent = _MailContent.Replace("--username--", _emailTo);
                return _EmailSender.SendMailMessage(_ToEmail, null, null, _MailSubject, _MailContent);
            }
            catch (Exception _Exe)
            {
                logger.Error(_Exe);
            }
            return false;
        }
        /// <summary>
        /// Same template mechanism as the sign-up mail but uses the row with EmailId "2". The token
        /// is put into the body as is, under --token--, because VerifyResetPasswordToken compares
        /// it without decryption.
        /// </summary>
        private bool SendResetPasswordVerificationNotification(string _emailTo, long _userId, string _verificationToken)
        {
            try
            {
                List<string> _ToEmail = new List<string>();
                _ToEmail.Add(_emailTo);
                string _MailSubject = string.Empty, _MailContent = string.Empty;

                System.Data.DataSet _EmailContentXML = new System.Data.DataSet();
                _EmailContentXML.ReadXml(System.Configuration.ConfigurationSettings.AppSettings["EmailContentFilePath"].ToString());
                for (int i = 0; i < _EmailContentXML.Tables["EmailContent"].Rows.Count; i++)
                {
                    if (_EmailContentXML.Tables["EmailContent"].Rows[i]["EmailId"].ToString() == "2")
                    {
                        _MailSubject = _EmailContentXML.Tables["EmailContent"].Rows[i]["EmailSubject"].ToString();
                        _MailContent = _EmailContentXML.Tables["EmailContent"].Rows[i]["EmailBody"].ToString();
                        break;
                    }
                }

                _MailSubject = _MailSubject.Replace("--username--", _emailTo);
                _MailContent = _MailContent.Replace("--token--", _verificationToken);
                _MailContent = _MailContent.Replace("--username--", _emailTo);
                return _EmailSender.SendMailMessage(_ToEmail, null, null, _MailSubject, _MailContent);
            }
            catch (Exception _Exe)
            {
                logger.Error(_Exe);
            }
            return false;
        }

        /// <summary>
        /// Sends the contact verification code by SMS using the row whose SMSId is "2" from the XML
        /// file named by the SMSContentFilePath setting. The recipient is the country code and
        /// number joined with nothing between them, for example "44" and "123" give "44123". The
        /// result is true only when SMSSender reports Success; exceptions are logged and give
        /// false.
        /// </summary>
        private bool SendPhoneNumberVerificationNotification(string UserName, string _PhoneNumber, string _CountryCode, string _verificationToken)
        {
            try
            {
                string _MailContent = string.Empty;
                System.Data.DataSet _EmailContentXML = new System.Data.DataSet();
                _EmailContentXML.ReadXml(System.Configuration.ConfigurationSettings.AppSettings["SMSContentFilePath"].ToString());
                for (int i = 0; i < _EmailContentXML.Tables["SMSContent"].Rows.Count; i++)
                {
                    if (_EmailContentXML.Tables["SMSContent"].Rows[i]["SMSId"].ToString() == "2")
                    {
                        // If no row matches, the text stays empty and the SMS is sent with empty
                        // content, because only the token placeholder replacement follows.
                        _MailContent = _EmailContentXML.Tables["SMSContent"].Rows[i]["SMSText"].ToString();
                        break;
                    }
                }
                logger.Info(_MailContent);
                _MailContent = _MailContent.Replace("--token--", _verificationToken);
                logger.Info(_CountryCode + _PhoneNumber);
                if (SMSSender.sendSMS(_CountryCode + _PhoneNumber, _MailContent).Success)
                {
                    return true;
                }
                return false;
            }
            catch (Exception _Exe)
            {
                logger.Error(_Exe);
            }
            return false;
        }

        /// <summary>
        /// Email contact verification mail from the row whose EmailId is "3". The link points at
        /// the VerifyEmailAddress path and carries the encrypted "userId_token" pair that
        /// VerifyEmailVerificationCode decrypts. _emailTo is the recipient and _userName fills the
        /// --username-- placeholders. Failures are logged and return false.
        /// </summary>
        private bool SendEmailVerificationNotification(string _emailTo, string _userName, long _userId, string _verificationToken)
        {
            try
            {
                logger.Info(_emailTo);
                logger.Info(_userName);
                logger.Info(_userId);
                List<string> _ToEmail = new List<string>();
                _ToEmail.Add(_emailTo);
                string _MailSubject = string.Empty, _MailContent = string.Empty;

                System.Data.DataSet _EmailContentXML = new System.Data.DataSet();
                _EmailContentXML.ReadXml(System.Configuration.ConfigurationSettings.AppSettings["EmailContentFilePath"].ToString());
                for (int i = 0; i < _EmailContentXML.Tables["EmailContent"].Rows.Count; i++)
                {
                    if (_EmailContentXML.Tables["EmailContent"].Rows[i]["EmailId"].ToString() == "3")
                    {
                        _MailSubject = _EmailContentXML.Tables["EmailContent"].Rows[i]["EmailSubject"].ToString();
                        _MailContent = _EmailContentXML.Tables["EmailContent"].Rows[i]["EmailBody"].ToString();
                        break;
                    }
                }

                string _verificationLink = string.Empty;
                // Same "userId_token" layout as the sign-up link, so both decoders split it on the
                // same '_' separator.
                _verificationLink = GenerateCryptograhy.Encrypt(_userId.ToString() + "_" + _verificationToken);
                logger.Info("2");
                _MailSubject = _MailSubject.Replace("--username--", _userName);
                _MailContent = _MailContent.Replace("--verificationlink--", System.Configuration.ConfigurationSettings.AppSettings["AppURL"].ToString() + "Verification/VerifyEmailAddress?id=" + _verificationLink);
                _MailContent = _MailContent.Replace("--username--", _userName);
                logger.Info("3");
                return _EmailSender.SendMailMessage(_ToEmail, null, null, _MailSubject, _MailContent);
            }
            catch (Exception _Exe)
            {
                logger.Error(_Exe);
            }
            return false;
        }
        /// <summary>
        /// Checks stop at the first problem. The user name is always required. Email accounts also
        /// need a well-formed address as user name and a password. Every type except DeviceToken
        /// needs a first name.
        /// </summary>
        private string ValidateUserSignUpData(UserBasicInfoViewModel _UserInformation)
        {
            if (string.IsNullOrEmpty(_UserInformation.UserName))
            {
                return "Username can not be blank.";
            }
            if (_UserInformation.AccountType.Equals(null))
            {
                return "Account Type can not be blank.";
            }
            if (_UserInformation.AccountType == UserAccountType.Email)
            {
                if (!CommonValidations.IsValidEmailAddress(_UserInformation.UserName))
                {
                    return "Username is not valid.";
                }
                if (string.IsNullOrEmpty(_UserInformation.Password))
                {
                    return "Password can not be blank.";
                }
            }
            // DeviceToken sign-ups may omit the first name; every other type, email included, must
            // supply it.
            if (_UserInformation.AccountType != UserAccountType.DeviceToken)
            {
                if (string.IsNullOrEmpty(_UserInformation.FirstName))
                {
                    return "First name can not be blank.";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Only presence is checked; whether the token decrypts is found out in SignupVerification
        /// itself.
        /// </summary>
        private string ValidateSignupVerification(VerificationViewModel _Request)
        {
            if (string.IsNullOrEmpty(_Request.VerificationToken))
            {
                return "Verification token can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// User name is required for every account type except DeviceToken, and must be a valid
        /// email address for Email accounts; the caller adds a separate blank-name check
        /// afterwards.
        /// </summary>
        private string ValidateResendSignupVerificationToken(UserBasicInfoViewModel _Request)
        {
            if (_Request.AccountType.Equals(null))
            {
                return "Account Type can not be blank.";
            }
            if (_Request.AccountType != UserAccountType.DeviceToken)
            {
                if (string.IsNullOrEmpty(_Request.UserName))
                {
                    return "Username can not be blank.";
                }
            }
            if (_Request.AccountType == UserAccountType.Email)
            {
                if (!CommonValidations.IsValidEmailAddress(_Request.UserName))
                {
                    return "Username is not valid.";
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// User name, a valid email for Email accounts, and a password are required in that order.
        /// The password is required for every type, even though UserSignIn accepts only Email
        /// accounts.
        /// </summary>
        private string ValidateUserSignInData(UserBasicInfoViewModel _Request)
        {
            if (string.IsNullOrEmpty(_Request.UserName))
            {
                return "User name can not be blank.";
            }
            if (_Request.AccountType.Equals(null))
            {
                return "Account Type can not be blank.";
            }
            if (_Request.AccountType == UserAccountType.Email)
            {
                if (!CommonValidations.IsValidEmailAddress(_Request.UserName))
                {
                    return "Username is not valid.";
                }
            }

            if (string.IsNullOrEmpty(_Request.Password))
            {
                return "Password can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// Both fields are required; matching is left to the DAL.
        /// </summary>
        private string ValidateResetPasswordToken(ResetPasswordViewModel _Request)
        {
            if (string.IsNullOrEmpty(_Request.UserName))
            {
                return "Username can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.Token))
            {
                return "Verification token can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// A token is not required here; only user name and new password are checked.
        /// </summary>
        private string ValidateResetPassword(ResetPasswordViewModel _Request)
        {
            if (string.IsNullOrEmpty(_Request.UserName))
            {
                return "Username can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.Password))
            {
                return "Password can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// Same user-name and email-format rules as sign-in, without a password; used before a
        /// reset token is created.
        /// </summary>
        private string ValidateVerifyUserDetails(UserVerificationViewModel _Request)
        {
            if (string.IsNullOrEmpty(_Request.UserName))
            {
                return "User name can not be blank.";
            }
            if (_Request.AccountType.Equals(null))
            {
                return "Account Type can not be blank.";
            }
            if (_Request.AccountType == UserAccountType.Email)
            {
                if (!CommonValidations.IsValidEmailAddress(_Request.UserName))
                {
                    return "Username is not valid.";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// DeviceType is not checked, so a request with only a DeviceId passes.
        /// </summary>
        private string ValidateUpdateDeviceInfo(DeviceInfoViewModel _Request)
        {
            if (string.IsNullOrEmpty(_Request.DeviceId))
            {
                return "DeviceId can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// FirstName is the only required profile field.
        /// </summary>
        private string ValidateUpdateUserProfileDeatail(UserBasicInfoViewModel _Request)
        {
            if (string.IsNullOrEmpty(_Request.FirstName))
            {
                return "First name can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// Shared by the country, state and city lookups; 0 counts as blank, and any other value,
        /// negative included, passes.
        /// </summary>
        private string ValidateManageLocationRequest(FilterViewModel _Request)
        {
            if (_Request.ModuleId == 0)
            {
                return "Id can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks run in field order and stop at the first failure. Coordinates go through
        /// Convert.ToDecimal, which turns null into 0, so a missing value and an exact 0 both get
        /// the "can not be blank" message.
        /// </summary>
        private string ValidateAddUserLocation(UserLocationViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (string.IsNullOrEmpty(_Request.CountryName))
            {
                return "Country name can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.StateName))
            {
                return "State name can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.City))
            {
                return "City name can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.Street))
            {
                return "Street address detail can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.Zip))
            {
                return "Postal code detail can not be blank.";
            }
            if (Convert.ToDecimal(_Request.Latitude) == 0)
            {
                return "Latitude detail can not be blank.";
            }
            if (Convert.ToDecimal(_Request.Logitude) == 0)
            {
                return "Longitude detail can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// A null Filter and an empty Filter are reported with different messages, because the null
        /// check runs first; PageIndex 0 is refused, and any other value passes.
        /// </summary>
        private string ValidateSearchUser(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }
            if (_Request.Filter == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (string.IsNullOrEmpty(_Request.Filter))//search text
            {
                return "Search text can not be blank.";
            }

            return string.Empty;
        }
        /// <summary>
        /// Only the presence of an address is checked; its format is not validated here.
        /// </summary>
        private string ValidateCreateEmailIdWithVerificationCode(UserEmailIdViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (string.IsNullOrEmpty(_Request.EmailAddress))
            {
                return "Email address can not be blank.";
            }
            return string.Empty;
        }
        /// <summary>
        /// Phone number and country code are both required; their format is not checked, and SMS
        /// sending later joins them as they are.
        /// </summary>
        private string ValidateCreatePhoneNumberWithVerificationCode(UserPhoneViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (string.IsNullOrEmpty(_Request.PhoneNumber))
            {
                return "Phone number can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.CountryCode))
            {
                return "Country code can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// The request's UserId must be non-zero; the caller's own id is not checked here.
        /// </summary>
        private string ValidateGetUserInfoForBeatsExchange(BeatsExchangeUserDetailViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.UserId == 0)
            {
                return "User id can not be blank.";
            }



            return string.Empty;
        }

        /// <summary>
        /// UserCode is numeric, and 0 counts as missing.
        /// </summary>
        private string ValidateGetUserInfoForBeatsExchangeByCode(BeatsExchangeUserDetailViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.UserCode == 0)
            {
                return "User code can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// ContactType 0 gets the "blank" message, and anything below 1 or above 3 gets "Invalid
        /// contact type."; so 1, 2 and 3 are accepted.
        /// </summary>
        private string ValidateSetPrimaryContactDetail(SetContactPrimaryViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.ContactId == 0)
            {
                return "Contact id can not be blank.";
            }
            if (_Request.ContactType == 0)
            {
                return "Contact type can not be blank.";
            }
            if (_Request.ContactType < 0 || _Request.ContactType > 3)
            {
                return "Invalid contact type.";
            }
            return string.Empty;
        }

        /// <summary>
        /// Requires a request and a non-zero ContactId; ContactType is not checked.
        /// </summary>
        private string ValidateSetPrimaryLocationDetail(SetContactPrimaryViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.ContactId == 0)
            {
                return "Contact id can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// Same ContactType range of 1 to 3 as setting a primary contact, but the ids come as the
        /// ContactIds string, which must be non-empty.
        /// </summary>
        private string ValidateDeleteContactsDetail(SetContactPrimaryViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (string.IsNullOrEmpty(_Request.ContactIds))
            {
                return "Contact id can not be blank.";
            }
            if (_Request.ContactType == 0)
            {
                return "Contact type can not be blank.";
            }
            if (_Request.ContactType < 0 || _Request.ContactType > 3)
            {
                return "Invalid contact type.";
            }
            return string.Empty;
        }

        /// <summary>
        /// Narrower than the other contact validators: only types 1 and 2 pass, matching the email
        /// and phone branches in ResendContactVerification.
        /// </summary>
        private string ValidateResendContactVerification(SetContactPrimaryViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.ContactId == 0)
            {
                return "Contact id can not be blank.";
            }
            if (_Request.ContactType == 0)
            {
                return "Contact type can not be blank.";
            }
            if (_Request.ContactType < 0 || _Request.ContactType > 2)
            {
                return "Invalid contact type.";
            }
            return string.Empty;
        }

        /// <summary>
        /// ModuleId goes through Convert.ToInt64, which turns a null value into 0, so a missing id
        /// is refused with the "User id can not be blank." message.
        /// </summary>
        private string ValidateGetOtherUserProfile(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "User id can not be blank.";
            }
            return string.Empty;
        }

        #endregion
        /// <summary>
        /// Static, so one NLog logger named after this class is shared by every UserBL instance; it
        /// is set up when the class is first used, before any method runs.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
