/*
 * Carries the outcome of one purchase: either the list of granted items, or an error code where
 * ERR_ID_NULL means no error.
 */
using System.Collections.Generic;

namespace SolviVik {
    public class PurchaseResult {
        public PurchaseResult(List<ItemDataConverter> _purchased) {
            purchasedList_ = _purchased;
            error_ = Sollanex.ErrorID.ID.ERR_ID_NULL;
        }

        public PurchaseResult(Sollanex.ErrorID.ID _error) {
            error_ = _error;
            // An error result never carries items, so callers should check isError before reading
            // purchased.
            purchasedList_ = null;
        }

        public bool isError {
            get {
                // isError depends only on the error code. A success built from a null item list
                // still counts as success.
                return (error_ != Sollanex.ErrorID.ID.ERR_ID_NULL);
            }
        }

        public Sollanex.ErrorID.ID error {
            get {
                return error_;
            }
        }

        public List<ItemDataConverter> purchased {
            get {
                return purchasedList_;
            }
        }

        private List<ItemDataConverter> purchasedList_;
        private Sollanex.ErrorID.ID error_;
    } // class : PurchaseResult.
} //namespace : SolviVik.
