// Client side of the Ajax.NET stand-in (stubs/Ajax): one proxy object per registered type.
var Ajax = window.Ajax || {};
Ajax.Methods = Ajax.Methods || {};
Ajax.invoke = function (url, method, args, callback, errorCallback) {
    var xhr = new XMLHttpRequest(), async = typeof callback == "function";
    xhr.open("POST", url + "?m=" + method, async);
    xhr.setRequestHeader("Content-Type", "application/json; charset=utf-8");
    function response() {
        var r;
        try { r = JSON.parse(xhr.responseText); }
        catch (e) { r = { value: null, error: { Message: xhr.status + " " + xhr.statusText } }; }
        r.toString = function () { return String(this.value); };
        r.valueOf = function () { return this.value; };
        return r;
    }
    xhr.onreadystatechange = function () {
        if (!async || xhr.readyState != 4) return;
        var r = response();
        if (r.error && typeof errorCallback == "function") errorCallback(r.error);
        else callback(r);
    };
    xhr.send(JSON.stringify(args));
    return async ? null : response();
};
Ajax.register = function (url, methods) {
    var proxy = {};
    for (var m = 0; m < methods.length; m++) (function (name) {
        proxy[name] = function () {
            var args = [], i = 0;
            for (; i < arguments.length && typeof arguments[i] != "function"; i++) args.push(arguments[i] === undefined ? null : arguments[i]);
            return Ajax.invoke(url, name, args, arguments[i], arguments[i + 1]);
        };
        Ajax.Methods[name] = function (args, options) {
            options = options || {};
            return Ajax.invoke(url, name, args, options.onSuccess, options.onError);
        };
    })(methods[m]);
    return proxy;
};
