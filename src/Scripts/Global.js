// Shared helpers of the Payment Gateway pages.

function eID(id) {
    return document.getElementById(id);
}

// Alerts the message under the page's error title, which the server puts in hidErrMsgTitle.
function showPGErrorMsg(message) {
    alert(eID('hidErrMsgTitle').value + '\n\n' + message);
}
