// Page numbers that the pages pass to AuthenticateOtp.
var CONST_PGTOCLIENTACCOUNT_PAGENO = 1;
