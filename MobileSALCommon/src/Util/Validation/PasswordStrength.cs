namespace Mobile.Util.Common.Validation
{
    /// <summary>
    /// How strong a typed password is, from how many of the password rules it meets.
    /// </summary>
    public enum PasswordStrength
    {
        None,
        Weak,
        Medium,
        Strong
    }
}
