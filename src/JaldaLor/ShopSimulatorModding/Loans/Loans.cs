/*
 * A ScriptableObject holding exactly three loan assets: small, medium and big.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Loans
{
    public class Loans : ScriptableObject
    {
        public Loan smallLoan;
        public Loan mediumLoan;
        public Loan bigLoan;
    }
}
