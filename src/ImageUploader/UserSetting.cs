/*
 * Holds one signed-in account's user ID, screen name and tokens as a data contract, with the
 * access token secret serialized only in encrypted form.
 */
using System.Runtime.Serialization.Json;

namespace ImageUploader
{
    [System.Runtime.Serialization.DataContract]
    public class UserSetting
    {
        [System.Runtime.Serialization.DataMember]
        public string AccessToken;

        [System.Runtime.Serialization.DataMember]
        private string AccessTokenSecretEncript;

        [System.Runtime.Serialization.DataMember]
        public string UserID;

        [System.Runtime.Serialization.DataMember]
        public string UserName;

        /// <summary>
        /// Not marked as a data member, so the profile image URL is not part of the serialized
        /// data.
        /// </summary>
        public string ImageUrl;

        public string AccessTokenSecret
        {
            get
            {

                return ZendeZa.CryptUtility.DecryptString(this.AccessTokenSecretEncript, "CRYPT_PASSWORD_PLACEHOLDER");
            }
            set
            {
                this.AccessTokenSecretEncript = ZendeZa.CryptUtility.EncryptString(value, "CRYPT_PASSWORD_PLACEHOLDER");
            }
        }
    }


}
