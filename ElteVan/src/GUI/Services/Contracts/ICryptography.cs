/*
 * Encrypts and decrypts strings, each method taking one string and returning another.
 */
namespace ElteVan.GUI.Services.Contracts {
   public interface ICryptography {
     
     string EncryptString(string aString);

     string DecryptString(string aString);
   } 
}
