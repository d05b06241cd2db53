// SimpleBBS 页面共用脚本：向一般处理程序提交表单和操作，并显示结果
function post(url, data, done) {
    var xhr = new XMLHttpRequest(), body = [];
    for (var k in data) body.push(encodeURIComponent(k) + '=' + encodeURIComponent(data[k] == null ? '' : data[k]));
    xhr.open('POST', url);
    xhr.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    xhr.onload = function () { done(xhr.responseText); };
    xhr.send(body.join('&'));
}

function val(id) {
    var e = document.getElementById(id);
    return e ? e.value : '';
}

// 增删改的结果：1 成功，其他为失败原因
function changed(r, next) {
    if (r != '1') { alert('操作失败：' + r); return; }
    if (next) location.href = next; else location.reload();
}

// 列表中的操作链接：class -> [处理程序, Flag, 携带的属性]
var actions = {
    OpenUser: ['/ashx/Manager.ashx', 'Pass', 'UserId'],
    CloseUser: ['/ashx/Manager.ashx', 'Close', 'UserId'],
    DeleteUser: ['/ashx/Manager.ashx', 'Delete', 'UserId'],
    DeleteType: ['/ashx/Manager.ashx', 'DeleteType', 'TypeId'],
    DeleteUpload: ['/ashx/Manager.ashx', 'DeleteUpload', 'FileId'],
    DeleteArticle: ['/ashx/Article.ashx', 'DeleteArticle', 'ArticleId']
};

document.addEventListener('click', function (e) {
    var a = e.target.closest('a');
    if (!a) return;
    var act = actions[a.className], d = {};
    if (act) {
        e.preventDefault();
        if (!confirm('确定吗？')) return;
        d.Flag = act[1];
        d[act[2]] = a.getAttribute(act[2]);
        post(act[0], d, function (r) { changed(r); });
    } else if (a.className == 'EditType') {
        location.href = '/BBS/Manager/TypeDetail.aspx?TypeId=' + encodeURIComponent(a.getAttribute('TypeId'));
    } else if (a.className == 'EditUpload') {
        location.href = '/BBS/Upload/AddUpload.aspx?FileId=' + encodeURIComponent(a.getAttribute('FileId'));
    } else if (a.className == 'OutLogin') {
        e.preventDefault();
        post('/Patient/ashx/OutLogin.ashx', {}, function () { location.href = '/BBS/WebUI/ArticleTypeList.aspx'; });
    }
});

// 分类级联：一级 Type1 -> 二级 Type2（onchange 调用 GetTypeList）-> 三级 Type3
document.addEventListener('change', function (e) {
    if (e.target.id == 'Type1') loadType2();
    if (e.target.id == 'username') {
        post('/Patient/ashx/Member/CheckName.ashx?param=' + encodeURIComponent(e.target.value), {}, function (r) {
            document.getElementById('NameInfo').textContent = JSON.parse(r).info;
        });
    }
});

function loadType2() {
    post('/ashx/Manager.ashx', { Flag: 'GetFileType', ParentId: val('Type1') }, function (html) {
        document.getElementById('Type2Box').innerHTML = html;
        GetTypeList();
    });
}

function GetTypeList() {
    var box = document.getElementById('Type3Box');
    if (!box) return;
    box.innerHTML = '';
    if (val('Type2')) post('/ashx/Manager.ashx', { Flag: 'GetFileType2', ParentId: val('Type2') }, function (html) { box.innerHTML = html; });
}

document.addEventListener('DOMContentLoaded', function () {
    if (document.getElementById('Type1') && document.getElementById('Type2Box')) loadType2();
});

// 表单：收集带 name 的字段，按表单补充字段后提交到 data-post
document.addEventListener('submit', function (e) {
    var f = e.target, url = f.getAttribute('data-post'), d = {}, next = null;
    if (!url) return;
    e.preventDefault();
    for (var i = 0; i < f.elements.length; i++) {
        if (f.elements[i].name) d[f.elements[i].name] = f.elements[i].value;
    }
    var result = f.querySelector('.result');
    if (f.id == 'ArticleForm') {
        var s = f.querySelector('select');
        d.TypeId = s.value;
        d.TypeName = s.selectedIndex < 0 ? '' : s.options[s.selectedIndex].text;
        d.CContent = encodeURIComponent(d.CContent);
        next = '/BBS/WebUI/ArticleList.aspx?Id=' + encodeURIComponent(d.TypeId);
    } else if (f.id == 'TypeForm') {
        next = '/BBS/Manager/TypeList.aspx';
    } else if (f.id == 'UploadForm') {
        d.TypeId = val('Type1');
        next = '/BBS/Upload/UploadList.aspx?ParentId=' + encodeURIComponent(d.TypeId);
    } else if (f.id == 'FileTypeForm') {
        d.ParentId = val('Type2') || val('Type1');
        next = '/BBS/Upload/FileTypeList.aspx';
    }
    post(url, d, function (r) {
        if (d.flag == 'Login') {
            var j = JSON.parse(r);
            if (j.result == 'True') { location.href = j.Url || '/BBS/WebUI/ArticleTypeList.aspx'; return; }
            f.querySelector('img').src = '/ValidateCode.aspx?' + Math.random(); // 验证码只能用一次：换一张
            result.textContent = { ValiErr: '验证码错误', False: '用户名或密码错误', IsNotCheck: '账号未审核或已锁定' }[j.result] || r;
        } else if (result) {
            result.textContent = r == 'true' ? '注册成功，请等待管理员审核' : '注册失败，用户名可能已存在';
        } else {
            changed(r, next);
        }
    });
});
