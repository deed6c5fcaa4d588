namespace Mobile.Util.Common.Localization
{
    /// <summary>
    /// Keys of the app's localized texts; each names a string resource of the same name.
    /// </summary>
    public enum Localize
    {
        AlertLaunchThirdPartyLoginPageFailure,
        AlertTitleBranchLinkMismatch,
        AlertTitleCancelOnDemandVisit,
        AlertTitleCheckVersionInfo,
        AlertTitleDirectLoginRequestingAuthorization,
        AlertTitleLeaveScheduledVisit,
        AlertTitleLoginFailed,
        AlertTitleMissingSocialHistory,
        AlertTitlePcpFaxNumberNotEntered,
        AlertTitleSelectAllergyType,
        AlertTitleValidateUserAuthorization,
        ButtonClose,
        ButtonContinue,
        ButtonNo,
        ButtonYes,
        ErrorBranchLinkMismatch,
        ErrorPcpLastNamePracticeName,
        PcpFaxNumberNotEnteredMessage,
        TextAllergyTypeDrug,
        TextAllergyTypeNonDrug,
        TextAnswerSocialHistory,
        TextLoadingVisit,
        TextLoginToConnectToVisit,
        TextLogoutDueToTimeout,
        TextPleaseLoginToRequestNewVisit,
        TextPleaseLoginToViewMsgs,
        TextPleaseWait,
        TextThanksForUsingFormat,
        TitleCompanyName,
        TitleLogoutDueToTimeout,
        TitlePcpSearchInstructions,
        TitlePcpSearchNoMatchingResults
    }
}
