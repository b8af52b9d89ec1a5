// Script functions shared by the Payment Gateway pages.

// Asks the user to confirm the message, and runs fnOk only if the user agrees.
function showPGConfirm(fnOk, title, message) {
    if (confirm(title + '\n\n' + message)) {
        fnOk();
    }
}

// Checks the second-level Password/Token, then completes the transfer of the page it was asked
// for by clicking that page's submit button. The Auth button itself never posts.
function AuthenticateOtp(pageNo) {
    if (eID('txtOtp').value == '') {
        showPGErrorMsg('Please enter Password/Token');
        return false;
    }
    $.modal.close();
    if (pageNo == CONST_PGTOCLIENTACCOUNT_PAGENO) {
        eID('cmdSubmit').click();
    }
    return false;
}
