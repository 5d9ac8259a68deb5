// Shows the image chosen in a file input in #image-preview.
function readURL(input) {
    if (input.files && input.files[0]) {
        var reader = new FileReader();
        reader.onload = function (e) {
            document.getElementById('image-preview').src = e.target.result;
        };
        reader.readAsDataURL(input.files[0]);
    }
}

// Posts the TV video form with its files while #progressbar shows the upload. When the server
// saved the video it answers with the list, which is then opened; when it refused the form it
// answers with the form and its errors, which replaces this page.
function uploadVideoTv() {
    var form = document.getElementById('file-input').form;
    var bar = document.getElementById('progressbar');
    var text = document.getElementById('progressbarText');
    var request = new XMLHttpRequest();
    request.upload.onprogress = function (e) {
        var percent = Math.round(e.loaded * 100 / e.total) + '%';
        bar.style.width = percent;
        text.textContent = percent;
    };
    request.onload = function () {
        if (!/\/Create$/i.test(new URL(request.responseURL).pathname)) {
            window.location = request.responseURL;
            return;
        }
        document.open();
        document.write(request.responseText);
        document.close();
    };
    request.open('POST', form.action);
    request.send(new FormData(form));
}
