/*
 * Pairs a party name with its bills, held as an untyped Array.
 */
using System;

namespace SolveVan
{
    class CustomerInfo
    {
        public string party_name;
        public Array bills;
    }
}
