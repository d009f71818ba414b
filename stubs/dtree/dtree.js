// Stands in for the dTree menu script (dtree.js by Geir Landrö) that the menu pages call.
// A small stand-in written for this project: renders the nodes as nested links, no icons or cookies.
function dTree(objName) {
	this.obj = objName;
	this.config = { target: null, folderLinks: true, useSelection: true, useCookies: true,
		useLines: true, useIcons: true, useStatusText: false, closeSameLevel: false, inOrder: false };
	this.icon = {};
	this.aNodes = [];
}

dTree.prototype.add = function (id, pid, name, url, title, target, icon, iconOpen, open) {
	this.aNodes[this.aNodes.length] = { id: id, pid: pid, name: name, url: url, title: title,
		target: target, open: open };
};

dTree.prototype.attr = function (name, value) {
	if (value === undefined || value === null || value === '') return '';
	return ' ' + name + '="' + String(value).replace(/&/g, '&amp;').replace(/"/g, '&quot;') + '"';
};

dTree.prototype.addNode = function (pid) {
	var str = '', i, n, sub;
	for (i = 0; i < this.aNodes.length; i++) {
		n = this.aNodes[i];
		if (n.pid != pid) continue;
		str += '<div class="dTreeNode">';
		if (n.url) str += '<a' + this.attr('href', n.url) + this.attr('target', n.target || this.config.target) +
			this.attr('title', n.title) + '>' + n.name + '</a>';
		else str += '<span' + this.attr('title', n.title) + '>' + n.name + '</span>';
		str += '</div>';
		sub = this.addNode(n.id);
		if (sub) str += '<div class="clip" id="' + this.obj + 'c' + i + '" style="margin-left:16px">' + sub + '</div>';
	}
	return str;
};

dTree.prototype.toString = function () {
	return '<div class="dtree">' + this.addNode(-1) + '</div>';
};

dTree.prototype.show = function (display) {
	var i, el;
	if (!document.getElementById) return;
	for (i = 0; i < this.aNodes.length; i++) {
		el = document.getElementById(this.obj + 'c' + i);
		if (el) el.style.display = display;
	}
};

dTree.prototype.openAll = function () { this.show(''); };
dTree.prototype.closeAll = function () { this.show('none'); };
