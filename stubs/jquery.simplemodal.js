/*
 * Stand-in for the jQuery SimpleModal plugin, which no package registry serves, with only what
 * the pages call. $(element).modal() shows the element above the page where it stands, so its
 * fields stay in the form and post with it; $.modal.close() hides it again.
 */
(function ($) {
    var shown = null;

    $.fn.modal = function () {
        shown = this.css({
            display: 'block', position: 'fixed', top: '30%', left: '10%', zIndex: 1000,
            background: '#fff', border: '1px solid #888', padding: '10px'
        });
        return this;
    };

    $.modal = {
        close: function () {
            if (shown) {
                shown.hide();
                shown = null;
            }
        }
    };
})(jQuery);
