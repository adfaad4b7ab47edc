/*
 * Holds three lists for a patient signature screen: selectable weeks, signature records and a
 * second signature list. The constructor creates each one empty, so a new instance never exposes a
 * null list.
 */
using System.Collections.Generic;
using Obroto.Models;

namespace Obroto.ViewModels
{
    public class PatientSignatureInfoEntity
    {
        public PatientSignatureInfoEntity()
        {
            SignatureWeekList = new List<TimesheetWeekSelectInfoEntity>();
            SignatureDataList = new List<SignatureInfoEntity>();
            SignatureBindList = new List<SignatureInfoEntity>();
        }

        public List<TimesheetWeekSelectInfoEntity> SignatureWeekList { get; set; }
        public List<SignatureInfoEntity> SignatureDataList { get; set; }
        public List<SignatureInfoEntity> SignatureBindList { get; set; }
    }
}
