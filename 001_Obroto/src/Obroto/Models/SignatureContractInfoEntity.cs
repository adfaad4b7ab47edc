using System;

namespace Obroto.Models
{
    /// <summary>
    /// Signature Contract Info entity
    /// </summary>
    public class SignatureContractInfoEntity
    {
        /// <summary>
        /// User Id
        /// </summary>
        public Int32 therapistId { get; set; }
        /// <summary>
        /// Image Byte data
        /// </summary>
        public byte[] fileByteSignature { get; set; }
        /// <summary>
        /// Signature Directory
        /// </summary>
        public string Directory { get; set; }
        /// <summary>
        /// Client Id
        /// </summary>
        public int ClientId { get; set; }
    }
}
