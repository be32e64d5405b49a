using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Beboerweb.Shared.Models.NemLeje
{
    public class Tenancy : IExtensibleDataObject, INotifyPropertyChanged
    {
        [System.NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField()]
        public List<File> Files;

        [OptionalField()]
        private string AddressField;

        [OptionalField()]
        private int ApartmentTypeField;

        [OptionalField()]
        private string BBRNoField;

        [OptionalField()]
        private float BBRSqmField;

        [OptionalField()]
        private short CompanyNoField;

        [OptionalField()]
        private string Criteria1Field;

        [OptionalField()]
        private string Criteria2Field;

        [OptionalField()]
        private string Criteria3Field;

        [OptionalField()]
        private string Criteria4Field;

        [OptionalField()]
        private string Criteria5Field;

        [OptionalField()]
        private short DepartmentNoField;

        [OptionalField()]
        private decimal DepositField;

        [OptionalField()]
        private short? FictiveDepartmentNoField;

        [OptionalField()]
        private string HousingTypeField;

        [OptionalField()]
        private bool InternetAvailableField;

        [OptionalField()]
        private bool InternetStandardField;

        [OptionalField()]
        private string LocalCityField;

        [OptionalField()]
        private string LocationField;

        [OptionalField()]
        private decimal? MonthsOfDepositRentField;

        [OptionalField()]
        private decimal? MonthsOfPrepaidRentField;

        [OptionalField()]
        private System.DateTime? MoveInDateField;

        [OptionalField()]
        private short? MunicipalityNoField;

        [OptionalField()]
        private byte PetsField;

        [OptionalField()]
        private decimal RentGrossField;

        [OptionalField()]
        private decimal RentNetField;

        [OptionalField()]
        private short RoomsField;

        [OptionalField()]
        private short TenancyNoField;

        [OptionalField()]
        private decimal TenancySqmField;

        [OptionalField()]
        private short TenancyTypeField;

        [OptionalField()]
        private string TerminationPeriodField;

        [OptionalField()]
        private string ZipCityField;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMember()]
        public string Address
        {
            get
            {
                return this.AddressField;
            }
            set
            {
                if ((object.ReferenceEquals(this.AddressField, value) != true))
                {
                    this.AddressField = value;
                    this.RaisePropertyChanged("Address");
                }
            }
        }

        [DataMember()]
        public int ApartmentType
        {
            get
            {
                return this.ApartmentTypeField;
            }
            set
            {
                if ((this.ApartmentTypeField.Equals(value) != true))
                {
                    this.ApartmentTypeField = value;
                    this.RaisePropertyChanged("ApartmentType");
                }
            }
        }

        [DataMember()]
        public string BBRNo
        {
            get
            {
                return this.BBRNoField;
            }
            set
            {
                if ((object.ReferenceEquals(this.BBRNoField, value) != true))
                {
                    this.BBRNoField = value;
                    this.RaisePropertyChanged("BBRNo");
                }
            }
        }

        [DataMember()]
        public float BBRSqm
        {
            get
            {
                return this.BBRSqmField;
            }
            set
            {
                if ((this.BBRSqmField.Equals(value) != true))
                {
                    this.BBRSqmField = value;
                    this.RaisePropertyChanged("BBRSqm");
                }
            }
        }

        [DataMember()]
        public short CompanyNo
        {
            get
            {
                return this.CompanyNoField;
            }
            set
            {
                if ((this.CompanyNoField.Equals(value) != true))
                {
                    this.CompanyNoField = value;
                    this.RaisePropertyChanged("CompanyNo");
                }
            }
        }

        [DataMember()]
        public string Criteria1
        {
            get
            {
                return this.Criteria1Field;
            }
            set
            {
                if ((object.ReferenceEquals(this.Criteria1Field, value) != true))
                {
                    this.Criteria1Field = value;
                    this.RaisePropertyChanged("Criteria1");
                }
            }
        }

        [DataMember()]
        public string Criteria2
        {
            get
            {
                return this.Criteria2Field;
            }
            set
            {
                if ((object.ReferenceEquals(this.Criteria2Field, value) != true))
                {
                    this.Criteria2Field = value;
                    this.RaisePropertyChanged("Criteria2");
                }
            }
        }

        [DataMember()]
        public string Criteria3
        {
            get
            {
                return this.Criteria3Field;
            }
            set
            {
                if ((object.ReferenceEquals(this.Criteria3Field, value) != true))
                {
                    this.Criteria3Field = value;
                    this.RaisePropertyChanged("Criteria3");
                }
            }
        }

        [DataMember()]
        public string Criteria4
        {
            get
            {
                return this.Criteria4Field;
            }
            set
            {
                if ((object.ReferenceEquals(this.Criteria4Field, value) != true))
                {
                    this.Criteria4Field = value;
                    this.RaisePropertyChanged("Criteria4");
                }
            }
        }

        [DataMember()]
        public string Criteria5
        {
            get
            {
                return this.Criteria5Field;
            }
            set
            {
                if ((object.ReferenceEquals(this.Criteria5Field, value) != true))
                {
                    this.Criteria5Field = value;
                    this.RaisePropertyChanged("Criteria5");
                }
            }
        }

        [DataMember()]
        public short DepartmentNo
        {
            get
            {
                return this.DepartmentNoField;
            }
            set
            {
                if ((this.DepartmentNoField.Equals(value) != true))
                {
                    this.DepartmentNoField = value;
                    this.RaisePropertyChanged("DepartmentNo");
                }
            }
        }

        [DataMember()]
        public decimal Deposit
        {
            get
            {
                return this.DepositField;
            }
            set
            {
                if ((this.DepositField.Equals(value) != true))
                {
                    this.DepositField = value;
                    this.RaisePropertyChanged("Deposit");
                }
            }
        }

        [DataMember()]
        public short? FictiveDepartmentNo
        {
            get
            {
                return this.FictiveDepartmentNoField;
            }
            set
            {
                if ((this.FictiveDepartmentNoField.Equals(value) != true))
                {
                    this.FictiveDepartmentNoField = value;
                    this.RaisePropertyChanged("FictiveDepartmentNo");
                }
            }
        }

        [DataMember()]
        public string HousingType
        {
            get
            {
                return this.HousingTypeField;
            }
            set
            {
                if ((object.ReferenceEquals(this.HousingTypeField, value) != true))
                {
                    this.HousingTypeField = value;
                    this.RaisePropertyChanged("HousingType");
                }
            }
        }

        [DataMember()]
        public bool InternetAvailable
        {
            get
            {
                return this.InternetAvailableField;
            }
            set
            {
                if ((this.InternetAvailableField.Equals(value) != true))
                {
                    this.InternetAvailableField = value;
                    this.RaisePropertyChanged("InternetAvailable");
                }
            }
        }

        [DataMember()]
        public bool InternetStandard
        {
            get
            {
                return this.InternetStandardField;
            }
            set
            {
                if ((this.InternetStandardField.Equals(value) != true))
                {
                    this.InternetStandardField = value;
                    this.RaisePropertyChanged("InternetStandard");
                }
            }
        }

        [DataMember()]
        public string LocalCity
        {
            get
            {
                return this.LocalCityField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LocalCityField, value) != true))
                {
                    this.LocalCityField = value;
                    this.RaisePropertyChanged("LocalCity");
                }
            }
        }

        [DataMember()]
        public string Location
        {
            get
            {
                return this.LocationField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LocationField, value) != true))
                {
                    this.LocationField = value;
                    this.RaisePropertyChanged("Location");
                }
            }
        }

        [DataMember()]
        public decimal? MonthsOfDepositRent
        {
            get
            {
                return this.MonthsOfDepositRentField;
            }
            set
            {
                if ((this.MonthsOfDepositRentField.Equals(value) != true))
                {
                    this.MonthsOfDepositRentField = value;
                    this.RaisePropertyChanged("MonthsOfDepositRent");
                }
            }
        }

        [DataMember()]
        public decimal? MonthsOfPrepaidRent
        {
            get
            {
                return this.MonthsOfPrepaidRentField;
            }
            set
            {
                if ((this.MonthsOfPrepaidRentField.Equals(value) != true))
                {
                    this.MonthsOfPrepaidRentField = value;
                    this.RaisePropertyChanged("MonthsOfPrepaidRent");
                }
            }
        }

        [DataMember()]
        public System.DateTime? MoveInDate
        {
            get
            {
                return this.MoveInDateField;
            }
            set
            {
                if ((this.MoveInDateField.Equals(value) != true))
                {
                    this.MoveInDateField = value;
                    this.RaisePropertyChanged("MoveInDate");
                }
            }
        }

        [DataMember()]
        public short? MunicipalityNo
        {
            get
            {
                return this.MunicipalityNoField;
            }
            set
            {
                if ((this.MunicipalityNoField.Equals(value) != true))
                {
                    this.MunicipalityNoField = value;
                    this.RaisePropertyChanged("MunicipalityNo");
                }
            }
        }

        [DataMember()]
        public byte Pets
        {
            get
            {
                return this.PetsField;
            }
            set
            {
                if ((this.PetsField.Equals(value) != true))
                {
                    this.PetsField = value;
                    this.RaisePropertyChanged("Pets");
                }
            }
        }

        [DataMember()]
        public decimal RentGross
        {
            get
            {
                return this.RentGrossField;
            }
            set
            {
                if ((this.RentGrossField.Equals(value) != true))
                {
                    this.RentGrossField = value;
                    this.RaisePropertyChanged("RentGross");
                }
            }
        }

        [DataMember()]
        public decimal RentNet
        {
            get
            {
                return this.RentNetField;
            }
            set
            {
                if ((this.RentNetField.Equals(value) != true))
                {
                    this.RentNetField = value;
                    this.RaisePropertyChanged("RentNet");
                }
            }
        }

        [DataMember()]
        public short Rooms
        {
            get
            {
                return this.RoomsField;
            }
            set
            {
                if ((this.RoomsField.Equals(value) != true))
                {
                    this.RoomsField = value;
                    this.RaisePropertyChanged("Rooms");
                }
            }
        }

        [DataMember()]
        public short TenancyNo
        {
            get
            {
                return this.TenancyNoField;
            }
            set
            {
                if ((this.TenancyNoField.Equals(value) != true))
                {
                    this.TenancyNoField = value;
                    this.RaisePropertyChanged("TenancyNo");
                }
            }
        }

        [DataMember()]
        public decimal TenancySqm
        {
            get
            {
                return this.TenancySqmField;
            }
            set
            {
                if ((this.TenancySqmField.Equals(value) != true))
                {
                    this.TenancySqmField = value;
                    this.RaisePropertyChanged("TenancySqm");
                }
            }
        }

        [DataMember()]
        public short TenancyType
        {
            get
            {
                return this.TenancyTypeField;
            }
            set
            {
                if ((this.TenancyTypeField.Equals(value) != true))
                {
                    this.TenancyTypeField = value;
                    this.RaisePropertyChanged("TenancyType");
                }
            }
        }

        [DataMember()]
        public string TerminationPeriod
        {
            get
            {
                return this.TerminationPeriodField;
            }
            set
            {
                if ((object.ReferenceEquals(this.TerminationPeriodField, value) != true))
                {
                    this.TerminationPeriodField = value;
                    this.RaisePropertyChanged("TerminationPeriod");
                }
            }
        }

        [DataMember()]
        public string ZipCity
        {
            get
            {
                return this.ZipCityField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ZipCityField, value) != true))
                {
                    this.ZipCityField = value;
                    this.RaisePropertyChanged("ZipCity");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Runtime.Serialization.DataContractAttribute(Name = "Tenancy.Type", Namespace = "http://schemas.datacontract.org/2004/07/EGBoligWS.DTO")]
        public enum Type : int
        {

            [System.Runtime.Serialization.EnumMemberAttribute()]
            Both = 0,

            [System.Runtime.Serialization.EnumMemberAttribute()]
            Standard = 1,

            [System.Runtime.Serialization.EnumMemberAttribute()]
            Available = 2,

            [System.Runtime.Serialization.EnumMemberAttribute()]
            All = 3
        }
    }
}
