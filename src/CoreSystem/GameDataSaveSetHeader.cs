/*
 * Holds the header stored with a saved game: a thumbnail image, the save attachment, two string
 * values kept only in encrypted byte form, and the product name. The copy constructor copies each
 * byte array into a new one. The two string values are turned into bytes with UTF-8 and passed
 * through BinaryLoad's encrypt and decrypt helpers, with productName given as the second argument.
 * The Get and Set pairs use whatever productName holds when they are called, so assign productName
 * before calling them.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.Serialization;

namespace CoreSystem
{
    [System.Serializable]
    [DataContract]
    public class GameDataSaveSetHeader
    {
        [DataMember]
        public byte[] image;
        [DataMember]
        public UserSavedataAttach attache;
        [DataMember]
        public byte[] gameSeriale;
        [DataMember]
        public byte[] eqCode;
        [DataMember]
        public string productName;

        /// <summary>
        /// An empty header: every array and the attachment are null and productName is "", not
        /// null.
        /// </summary>
        public GameDataSaveSetHeader()
        {
            image = null;
            attache = null;
            gameSeriale = null;
            eqCode = null;
            productName = "";

        }

        /// <summary>
        /// Each non-null array gets a new buffer of its own, so later changes to the source arrays
        /// do not reach this copy. An array that is null in the source stays null here.
        /// </summary>
        public GameDataSaveSetHeader(GameDataSaveSetHeader d)
        {
            if (d != null)
            {
                if (d.image != null)
                {
                    image = new byte[d.image.Length];
                    System.Buffer.BlockCopy(d.image, 0, image, 0, d.image.Length);
                }

                // The attachment is always built through UserSavedataAttach's copy constructor,
                // even when d.attache is null.
                attache = new UserSavedataAttach(d.attache);

                if (d.gameSeriale != null)
                {
                    gameSeriale = new byte[d.gameSeriale.Length];
                    System.Buffer.BlockCopy(d.gameSeriale, 0, gameSeriale, 0, d.gameSeriale.Length);
                }

                if (d.eqCode != null)
                {
                    eqCode = new byte[d.eqCode.Length];
                    System.Buffer.BlockCopy(d.eqCode, 0, eqCode, 0, d.eqCode.Length);
                }

                productName = d.productName;
            }
            else
            {
                image = null;
                attache = null;
                gameSeriale = null;
                eqCode = null;
                productName = "";

            }
        }

        /// <summary>
        /// Decodes the decrypted bytes as UTF-8. It is the inverse of Encrypt only while
        /// productName is unchanged between the two calls.
        /// </summary>
        public string Decrypt(byte[] b)
        {
            return Encoding.UTF8.GetString(BinaryLoad.DecryptBytes(b, productName));
        }

        public byte[] Encrypt(string s)
        {
            return BinaryLoad.EncryptBytes(Encoding.UTF8.GetBytes(s), productName);
        }

        /// <summary>
        /// Reads gameSeriale in plain text. It only works after SetGameSeriale or after a
        /// deserialized value has been set.
        /// </summary>
        public string GetGameSeriale()
        {
            return Decrypt(gameSeriale);
        }
        public void SetGameSeriale(string s)
        {
            gameSeriale = Encrypt(s);
        }

        public string GetEqCode()
        {
            return Decrypt(eqCode);
        }
        public void SetEqCode(string s)
        {
            eqCode = Encrypt(s);
        }

    }
}
