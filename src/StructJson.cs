/*
 * Declares field-only record classes for ledger groups, parties, sales vouchers with their items
 * and ledger lines, bill and bank allocations, voucher types, companies, import status and
 * database names. None has methods or constructors, so every field starts at its default, null for
 * strings and zero for ints, until a caller assigns it. Almost every value, including balances,
 * quantities, rates and dates, is held as a string, which leaves parsing and validation to the
 * code that reads it. Nested lines are kept in untyped System.Array fields, so the compiler does
 * not tie them to any element class.
 */
using System;
using System.Linq;

namespace SolveVan
{
    class Trialbalance_group
    {
        public string group_name;
        public string parent;
        public string closing_balance;
        public string book_from;
        public string book_to;
    }
    class Cash_group
    {
        public string name;
        public string parent;
        public string closing_balance;
        public string opening_balance;
        public string acc_type;
        public string book_from;
        public string book_to;
    }
    class Sundry_creditors
    {
        public string name;
        public string group_name;
        public string gst_no;
        public string phone_lane;
        public string phone_mob;
        public string address;
        public string contact_person;
        public string closing_balance;
        public string debit_turnover;
        public string credit_turnover;
        public string overdue;
        public string master_id;
        public string credit_days;
        public string last_trans_date;
        public string remote_id;

    }
    class Sales_List
    {
        public string voucher_no;
        public string date;
        public string voucher_type;
        public string party;
        public string amt;
        public string master_id;
        public string voucher_id;
        public string vouc_parent;
        public string alter_id;
        /// <summary>
        /// Typed only as System.Array, so an array of any element type can be stored here, and
        /// readers must cast each element themselves.
        /// </summary>
        public System.Array item_details;
        public System.Array ledger_details;
    }
    class SoldedItemArray
    {
        public string item_name;
        public string qty;
        public string rate;
        public string dis_rate;
        public string hsn_code;
        public string item_gst;
        public string solded_rate;
        public string vch_type;
    }
    class LedgerArray
    {
        public string name;
        public string amt;
        /// <summary>
        /// This uses the same untyped System.Array pattern as the voucher detail arrays, and
        /// nothing here links it to the BillAllocation class.
        /// </summary>
        public System.Array bill_alloc;
    }
    class BillAllocation
    {
        public string b_no;
        public string b_date;
        public string b_type;
        public string b_amount;
    }
    class VoucherType
    {
        public string vch_name;
        public string vch_group;
        public string closing_balance;
        public string last_date;
        public string tot_vouchers;
        /// <summary>
        /// This flag is held as text like the counts and balances beside it, so it is not a bool
        /// and must be parsed before use.
        /// </summary>
        public string is_cancelled;
        public string master_id;
        public string alter_id;
    }

    class NewUser
    {
    }
    class NewComp
    {
        public string company_name;
        public string state;
        public string company_address;
        public string no_of_license;
    }
    class CompList
    {
        public string company;
        public string state;
        public string guid;
    }
    class Voucher
    {
    }
    class LedgerDetails
    {
        public String Name;
        public String Amount;
        public String Mobile;
        public String BankName;
        public String AccountNumber;
        public String IFSCode;
        public String FavouringName;
        public String Email;
        /// <summary>
        /// Both allocation lists are untyped arrays, so their element types are not checked at
        /// compile time.
        /// </summary>
        public System.Array BankAllocations;
        public System.Array BillAllocations;
    }

    class BillAllocations
    {
        public string BillNo;
        public string BillDate;
        public string BillType;
        public string BillAmount;
    }
    class BankAllocations
    {
        public string AccNo;
        public string Bank;
        public string IFSC;
        public string ChequeDt;
        public string TransactionType;
        public string PaymentFavouring;
    }

    class VoucherHeader
    {
    }

    class ImportStatus
    {
        public string id;
        public string status;
        public string tid;
    }

    class DBV
    {
        public string name;
        public string db_name;
        public string guid;
    }

    /// <summary>
    /// Database Naming model
    /// </summary>
    class DNameModel
    {
        public string name;
    }

    class DM
    {
        /// <summary>
        /// These are the only integer fields in the file, and nothing enforces that min stays at or
        /// below max.
        /// </summary>
        public int min;
        public int max;
    }

    class DateFilter
    {
        /// <summary>
        /// Both bounds are plain strings, and this class imposes no date format and no ordering
        /// between them.
        /// </summary>
        public string from;
        public string to;
    }

    class Queries
    {
        public string column;
        public string query;
    }
}
