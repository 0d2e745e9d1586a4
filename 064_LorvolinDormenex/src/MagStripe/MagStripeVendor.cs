namespace Lorvolin.Dormenex.MagStripe {
    /// <summary>
    /// MagTek is the only member and implicitly zero, the default.
    /// </summary>
    public enum MagStripeVendor{
        MagTek		// MagTek Pro:Wedge is supported.
    }
}//namespace Lorvolin.Dormenex.MagStripe
