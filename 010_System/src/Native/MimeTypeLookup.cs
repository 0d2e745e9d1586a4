/*
 * Maps between MIME type strings and file extensions using one fixed tree, built in the private
 * constructor and shared through the static Default instance. Each MimeTypePart node holds one
 * name segment and the extensions for the type its path spells. The root's children are top-level
 * types such as "text", their children are the first subtype segment, and each further
 * dot-separated segment sits one level deeper. TryGetExtensions splits a type string into those
 * segments and walks down by exact name. TryGetMimeType searches the whole tree depth-first, in
 * insertion order, for the first node listing the extension, then rebuilds that node's type string
 * from its Parent chain. No public member of MimeTypeLookup changes the tree once it is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace System.Native
{
    /// <summary>
    /// Holds the type tree and answers lookups in both directions. The constructor is private, so
    /// code outside this class reaches the tree only through Default. The two public Try methods
    /// only read the tree, so repeated calls on the shared instance see the same data.
    /// </summary>
    public class MimeTypeLookup
    {
        /// <summary>
        /// Root node with a null name and an empty extension list. It only groups the top-level
        /// types, and both lookups start from it. Its Parent is null, so its ToString is empty.
        /// That is why a top-level name can begin a type string with no separator in front of it.
        /// </summary>
        private MimeTypePart _Root;

        /// <summary>
        /// Builds the whole tree by creating each node, filling it with children through Add or
        /// collection initializers, and then attaching it to its parent. Attaching after filling
        /// gives the same result, because ToString reads the Parent chain only when it is called.
        /// The order of the Add calls is the order in which children are stored and searched. So
        /// when two nodes list the same extension, TryGetMimeType returns the one added first.
        /// Names and extensions are compared exactly and case-sensitively, so they are written here
        /// in lower case and without dots in extensions.
        /// </summary>
        private MimeTypeLookup()
        {
            // Here null binds to the name parameter and the params array is empty. So the root
            // never matches an extension search, and its ToString yields an empty string.
            var root = new MimeTypePart(null);
            // A node built from a name alone gets an empty Extensions array, not null. So
            // TryGetExtensions for a path ending at such a node, for example "application/vnd",
            // succeeds with zero extensions instead of failing.
            var application = new MimeTypePart("application");
            // A leaf pairs one subtype segment with its extensions. For example,
            // "application/andrew-inset" walks root, application, andrew-inset and returns { "ez"
            // }, and TryGetMimeType("ez") rebuilds "application/andrew-inset" from the Parent
            // links.
            application.Add(new MimeTypePart("andrew-inset", "ez"));
            application.Add(new MimeTypePart("applixware", "aw"));
            // A '+' or '-' inside a name is plain text within one segment. Only '/' and '.' split
            // a request, so "atom+xml" must match this node's name as a whole.
            application.Add(new MimeTypePart("atom+xml", "atom"));
            application.Add(new MimeTypePart("atomcat+xml", "atomcat"));
            application.Add(new MimeTypePart("atomsvc+xml", "atomsvc"));
            application.Add(new MimeTypePart("ccxml+xml", "ccxml"));
            application.Add(new MimeTypePart("cdmi-capability", "cdmia"));
            application.Add(new MimeTypePart("cdmi-container", "cdmic"));
            application.Add(new MimeTypePart("cdmi-domain", "cdmid"));
            application.Add(new MimeTypePart("cdmi-object", "cdmio"));
            application.Add(new MimeTypePart("cdmi-queue", "cdmiq"));
            application.Add(new MimeTypePart("cu-seeme", "cu"));
            application.Add(new MimeTypePart("davmount+xml", "davmount"));
            application.Add(new MimeTypePart("docbook+xml", "dbk"));
            application.Add(new MimeTypePart("dssc+der", "dssc"));
            application.Add(new MimeTypePart("dssc+xml", "xdssc"));
            application.Add(new MimeTypePart("ecmascript", "ecma"));
            application.Add(new MimeTypePart("emma+xml", "emma"));
            application.Add(new MimeTypePart("epub+zip", "epub"));
            application.Add(new MimeTypePart("exi", "exi"));
            application.Add(new MimeTypePart("font-tdpfr", "pfr"));
            application.Add(new MimeTypePart("font-woff", "woff"));
            application.Add(new MimeTypePart("gml+xml", "gml"));
            application.Add(new MimeTypePart("gpx+xml", "gpx"));
            application.Add(new MimeTypePart("gxf", "gxf"));
            application.Add(new MimeTypePart("hyperstudio", "stk"));
            // When a node lists several extensions, TryGetExtensions returns them all in the
            // written order. Any of them leads TryGetMimeType back to this node, unless a node met
            // earlier in the search already lists it.
            application.Add(new MimeTypePart("inkml+xml", "ink", "inkml"));
            application.Add(new MimeTypePart("ipfix", "ipfix"));
            application.Add(new MimeTypePart("java-archive", "jar"));
            application.Add(new MimeTypePart("javascript", "js"));
            application.Add(new MimeTypePart("java-serialized-object", "ser"));
            application.Add(new MimeTypePart("java-vm", "class"));
            application.Add(new MimeTypePart("json", "json"));
            application.Add(new MimeTypePart("jsonml+json", "jsonml"));
            application.Add(new MimeTypePart("lost+xml", "lostxml"));
            application.Add(new MimeTypePart("mac-binhex40", "hqx"));
            application.Add(new MimeTypePart("mac-compactpro", "cpt"));
            application.Add(new MimeTypePart("mads+xml", "mads"));
            application.Add(new MimeTypePart("marc", "mrc"));
            application.Add(new MimeTypePart("marcxml+xml", "mrcx"));
            // Three extensions for one type: "application/mathematica" yields { "ma", "nb", "mb"
            // }, and looking up any one of the three yields the same type string.
            application.Add(new MimeTypePart("mathematica", "ma", "nb", "mb"));
            application.Add(new MimeTypePart("mathml+xml", "mathml"));
            application.Add(new MimeTypePart("mbox", "mbox"));
            application.Add(new MimeTypePart("mediaservercontrol+xml", "mscml"));
            application.Add(new MimeTypePart("metalink+xml", "metalink"));
            application.Add(new MimeTypePart("metalink4+xml", "meta4"));
            application.Add(new MimeTypePart("mets+xml", "mets"));
            application.Add(new MimeTypePart("mods+xml", "mods"));
            application.Add(new MimeTypePart("mp21", "m21", "mp21"));
            application.Add(new MimeTypePart("mp4", "mp4s"));
            application.Add(new MimeTypePart("msword", "doc", "dot"));
            application.Add(new MimeTypePart("mxf", "mxf"));
            // Each of these extensions maps back to "application/octet-stream". No node searched
            // before this one lists any of them, so none of these lookups is diverted elsewhere.
            application.Add(new MimeTypePart("octet-stream", "bin", "dms", "lrf", "mar", "so", "dist", "distz", "pkg", "bpk", "dump", "elc", "deploy"));
            application.Add(new MimeTypePart("oda", "oda"));
            application.Add(new MimeTypePart("oebps-package+xml", "opf"));
            application.Add(new MimeTypePart("ogg", "ogx"));
            application.Add(new MimeTypePart("omdoc+xml", "omdoc"));
            application.Add(new MimeTypePart("onenote", "onetoc", "onetoc2", "onetmp", "onepkg"));
            application.Add(new MimeTypePart("oxps", "oxps"));
            application.Add(new MimeTypePart("patch-ops-error+xml", "xer"));
            application.Add(new MimeTypePart("pdf", "pdf"));
            application.Add(new MimeTypePart("pgp-encrypted", "pgp"));
            application.Add(new MimeTypePart("pgp-signature", "asc", "sig"));
            application.Add(new MimeTypePart("pics-rules", "prf"));
            application.Add(new MimeTypePart("pkcs10", "p10"));
            application.Add(new MimeTypePart("pkcs7-mime", "p7m", "p7c"));
            application.Add(new MimeTypePart("pkcs7-signature", "p7s"));
            application.Add(new MimeTypePart("pkcs8", "p8"));
            application.Add(new MimeTypePart("pkix-attr-cert", "ac"));
            application.Add(new MimeTypePart("pkix-cert", "cer"));
            application.Add(new MimeTypePart("pkixcmp", "pki"));
            application.Add(new MimeTypePart("pkix-crl", "crl"));
            application.Add(new MimeTypePart("pkix-pkipath", "pkipath"));
            application.Add(new MimeTypePart("pls+xml", "pls"));
            application.Add(new MimeTypePart("postscript", "ai", "eps", "ps"));
            // Collection-initializer syntax works because MimeTypePart implements
            // ICollection<MimeTypePart> and exposes Add. The braces therefore call Add and set the
            // child's Parent, just as an explicit call does. "application/prs.cww" is split into
            // application, prs and cww, giving { "cww" }.
            application.Add(new MimeTypePart("prs") { new MimeTypePart("cww", "cww") });
            application.Add(new MimeTypePart("pskc+xml", "pskcxml"));
            application.Add(new MimeTypePart("rdf+xml", "rdf"));
            application.Add(new MimeTypePart("reginfo+xml", "rif"));
            application.Add(new MimeTypePart("relax-ng-compact-syntax", "rnc"));
            application.Add(new MimeTypePart("resource-lists+xml", "rl"));
            application.Add(new MimeTypePart("resource-lists-diff+xml", "rld"));
            application.Add(new MimeTypePart("rls-services+xml", "rs"));
            application.Add(new MimeTypePart("rpki-ghostbusters", "gbr"));
            application.Add(new MimeTypePart("rpki-manifest", "mft"));
            application.Add(new MimeTypePart("rpki-roa", "roa"));
            application.Add(new MimeTypePart("rsd+xml", "rsd"));
            application.Add(new MimeTypePart("rss+xml", "rss"));
            application.Add(new MimeTypePart("rtf", "rtf"));
            application.Add(new MimeTypePart("sbml+xml", "sbml"));
            application.Add(new MimeTypePart("scvp-cv-request", "scq"));
            application.Add(new MimeTypePart("scvp-cv-response", "scs"));
            application.Add(new MimeTypePart("scvp-vp-request", "spq"));
            application.Add(new MimeTypePart("scvp-vp-response", "spp"));
            application.Add(new MimeTypePart("sdp", "sdp"));
            application.Add(new MimeTypePart("set-payment-initiation", "setpay"));
            application.Add(new MimeTypePart("set-registration-initiation", "setreg"));
            application.Add(new MimeTypePart("shf+xml", "shf"));
            application.Add(new MimeTypePart("smil+xml", "smi", "smil"));
            application.Add(new MimeTypePart("sparql-query", "rq"));
            application.Add(new MimeTypePart("sparql-results+xml", "srx"));
            application.Add(new MimeTypePart("srgs", "gram"));
            application.Add(new MimeTypePart("srgs+xml", "grxml"));
            application.Add(new MimeTypePart("sru+xml", "sru"));
            application.Add(new MimeTypePart("ssdl+xml", "ssdl"));
            application.Add(new MimeTypePart("ssml+xml", "ssml"));
            application.Add(new MimeTypePart("tei+xml", "tei", "teicorpus"));
            application.Add(new MimeTypePart("thraud+xml", "tfi"));
            application.Add(new MimeTypePart("timestamped-data", "tsd"));
            // The vnd subtree is built entirely in local variables and attached to application
            // further down. Its place among application's children, after the entries above and
            // before the ones added after it, fixes where its extensions fall in the depth-first
            // search.
            var vnd = new MimeTypePart("vnd");
            // Intermediate nodes carry no extensions of their own.
            // "application/vnd.3gpp.pic-bw-large" is found by walking application, vnd, 3gpp and
            // pic-bw-large in turn, which gives { "plb" }.
            var _3gpp = new MimeTypePart("3gpp");
            _3gpp.Add(new MimeTypePart("pic-bw-large", "plb"));
            _3gpp.Add(new MimeTypePart("pic-bw-small", "psb"));
            _3gpp.Add(new MimeTypePart("pic-bw-var", "pvb"));
            // Adding the filled node to vnd only appends it and sets its Parent. The full type
            // string of a leaf below it is rebuilt on demand, so filling a node before or after
            // attaching it makes no difference.
            vnd.Add(_3gpp);
            var _3gpp2 = new MimeTypePart("3gpp2");
            _3gpp2.Add(new MimeTypePart("tcap", "tcap"));
            vnd.Add(_3gpp2);
            var _3m = new MimeTypePart("3m");
            _3m.Add(new MimeTypePart("post-it-notes", "pwn"));
            vnd.Add(_3m);
            // Each extra dotted segment in a subtype becomes one more level. This pair of nested
            // nodes adds two levels above the leaves, so their types have four segments after the
            // slash.
            var accpac = new MimeTypePart("accpac");
            var simply = new MimeTypePart("simply");
            simply.Add(new MimeTypePart("aso", "aso"));
            simply.Add(new MimeTypePart("imp", "imp"));
            accpac.Add(simply);
            vnd.Add(accpac);
            // A leaf directly under vnd. Its type is "application/vnd.acucobol", and the request
            // must spell that segment exactly, with no extra dots.
            vnd.Add(new MimeTypePart("acucobol", "acu"));
            vnd.Add(new MimeTypePart("acucorp", "atc", "acutc"));
            var adobe = new MimeTypePart("adobe");
            adobe.Add(new MimeTypePart("air-application-installer-package+zip", "air"));
            var formscentral = new MimeTypePart("formscentral");
            formscentral.Add(new MimeTypePart("fcdt", "fcdt"));
            adobe.Add(formscentral);
            adobe.Add(new MimeTypePart("fxp", "fxp", "fxpl"));
            adobe.Add(new MimeTypePart("xdp+xml", "xdp"));
            adobe.Add(new MimeTypePart("xfdf", "xfdf"));
            vnd.Add(adobe);
            var ahead = new MimeTypePart("ahead");
            ahead.Add(new MimeTypePart("space", "ahead"));
            vnd.Add(ahead);
            var airzip = new MimeTypePart("airzip");
            var filesecure = new MimeTypePart("filesecure");
            filesecure.Add(new MimeTypePart("azf", "azf"));
            filesecure.Add(new MimeTypePart("azs", "azs"));
            airzip.Add(filesecure);
            vnd.Add(airzip);
            var amazon = new MimeTypePart("amazon");
            amazon.Add(new MimeTypePart("ebook", "azw"));
            vnd.Add(amazon);
            var americandynamics = new MimeTypePart("americandynamics");
            americandynamics.Add(new MimeTypePart("acc", "acc"));
            vnd.Add(americandynamics);
            var amiga = new MimeTypePart("amiga");
            amiga.Add(new MimeTypePart("ami", "ami"));
            vnd.Add(amiga);
            var android = new MimeTypePart("android");
            android.Add(new MimeTypePart("package-archive", "apk"));
            vnd.Add(android);
            vnd.Add(new MimeTypePart("anser-web-certificate-issue-initiation", "cii"));
            vnd.Add(new MimeTypePart("anser-web-funds-transfer-initiation", "fti"));
            var antix = new MimeTypePart("antix");
            antix.Add(new MimeTypePart("game-component", "atx"));
            vnd.Add(antix);
            var apple = new MimeTypePart("apple");
            apple.Add(new MimeTypePart("installer+xml", "mpkg"));
            apple.Add(new MimeTypePart("mpegurl", "m3u8"));
            vnd.Add(apple);
            var aristanetworks = new MimeTypePart("aristanetworks");
            aristanetworks.Add(new MimeTypePart("swi", "swi"));
            vnd.Add(aristanetworks);
            var astraeasoftware = new MimeTypePart("astraea-software");
            astraeasoftware.Add(new MimeTypePart("iota", "iota"));
            vnd.Add(astraeasoftware);
            vnd.Add(new MimeTypePart("audiograph", "aep"));
            var blueice = new MimeTypePart("blueice");
            blueice.Add(new MimeTypePart("multipass", "mpm"));
            vnd.Add(blueice);
            vnd.Add(new MimeTypePart("bmi", "bmi"));
            vnd.Add(new MimeTypePart("businessobjects", "rep"));
            vnd.Add(new MimeTypePart("chemdraw+xml", "cdxml"));
            var chipnuts = new MimeTypePart("chipnuts");
            chipnuts.Add(new MimeTypePart("karaoke-mmd", "mmd"));
            vnd.Add(chipnuts);
            vnd.Add(new MimeTypePart("cinderella", "cdy"));
            vnd.Add(new MimeTypePart("claymore", "cla"));
            var cloanto = new MimeTypePart("cloanto");
            cloanto.Add(new MimeTypePart("rp9", "rp9"));
            vnd.Add(cloanto);
            var clonk = new MimeTypePart("clonk");
            clonk.Add(new MimeTypePart("c4group", "c4g", "c4d", "c4f", "c4p", "c4u"));
            vnd.Add(clonk);
            var cluetrust = new MimeTypePart("cluetrust");
            cluetrust.Add(new MimeTypePart("cartomobile-config", "c11amc"));
            cluetrust.Add(new MimeTypePart("cartomobile-config-pkg", "c11amz"));
            vnd.Add(cluetrust);
            vnd.Add(new MimeTypePart("commonspace", "csp"));
            var contact = new MimeTypePart("contact");
            contact.Add(new MimeTypePart("cmsg", "cdbcmsg"));
            vnd.Add(contact);
            vnd.Add(new MimeTypePart("cosmocaller", "cmc"));
            var crick = new MimeTypePart("crick");
            // This node has its own extension and children as well. Its own path resolves to
            // "clkx", while its children give types one segment deeper. In the extension search a
            // node's own list is checked before its children, so a match here stops the descent at
            // this node.
            var clicker = new MimeTypePart("clicker", "clkx");
            clicker.Add(new MimeTypePart("keyboard", "clkk"));
            clicker.Add(new MimeTypePart("palette", "clkp"));
            clicker.Add(new MimeTypePart("template", "clkt"));
            clicker.Add(new MimeTypePart("wordbank", "clkw"));
            crick.Add(clicker);
            vnd.Add(crick);
            var criticaltools = new MimeTypePart("criticaltools");
            criticaltools.Add(new MimeTypePart("wbs+xml", "wbs"));
            vnd.Add(criticaltools);
            vnd.Add(new MimeTypePart("ctc-posml", "pml"));
            vnd.Add(new MimeTypePart("cups-ppd", "ppd"));
            var curl = new MimeTypePart("curl");
            curl.Add(new MimeTypePart("car", "car"));
            curl.Add(new MimeTypePart("pcurl", "pcurl"));
            vnd.Add(curl);
            vnd.Add(new MimeTypePart("dart", "dart"));
            var datavision = new MimeTypePart("data-vision");
            datavision.Add(new MimeTypePart("rdz", "rdz"));
            vnd.Add(datavision);
            var dece = new MimeTypePart("dece");
            dece.Add(new MimeTypePart("data", "uvf", "uvvf", "uvd", "uvvd"));
            dece.Add(new MimeTypePart("ttml+xml", "uvt", "uvvt"));
            dece.Add(new MimeTypePart("unspecified", "uvx", "uvvx"));
            dece.Add(new MimeTypePart("zip", "uvz", "uvvz"));
            vnd.Add(dece);
            var denovo = new MimeTypePart("denovo");
            denovo.Add(new MimeTypePart("fcselayout-link", "fe_launch"));
            vnd.Add(denovo);
            vnd.Add(new MimeTypePart("dna", "dna"));
            var dolby = new MimeTypePart("dolby");
            dolby.Add(new MimeTypePart("mlp", "mlp"));
            vnd.Add(dolby);
            vnd.Add(new MimeTypePart("dpgraph", "dpg"));
            vnd.Add(new MimeTypePart("dreamfactory", "dfac"));
            vnd.Add(new MimeTypePart("ds-keypoint", "kpxx"));
            var dvb = new MimeTypePart("dvb");
            dvb.Add(new MimeTypePart("ait", "ait"));
            dvb.Add(new MimeTypePart("service", "svc"));
            vnd.Add(dvb);
            vnd.Add(new MimeTypePart("dynageo", "geo"));
            var ecowin = new MimeTypePart("ecowin");
            ecowin.Add(new MimeTypePart("chart", "mag"));
            vnd.Add(ecowin);
            vnd.Add(new MimeTypePart("enliven", "nml"));
            var epson = new MimeTypePart("epson");
            epson.Add(new MimeTypePart("esf", "esf"));
            epson.Add(new MimeTypePart("msf", "msf"));
            epson.Add(new MimeTypePart("quickanime", "qam"));
            epson.Add(new MimeTypePart("salt", "slt"));
            epson.Add(new MimeTypePart("ssf", "ssf"));
            vnd.Add(epson);
            vnd.Add(new MimeTypePart("eszigno3+xml", "es3", "et3"));
            vnd.Add(new MimeTypePart("ezpix-album", "ez2"));
            vnd.Add(new MimeTypePart("ezpix-package", "ez3"));
            vnd.Add(new MimeTypePart("fdf", "fdf"));
            var fdsn = new MimeTypePart("fdsn");
            fdsn.Add(new MimeTypePart("mseed", "mseed"));
            fdsn.Add(new MimeTypePart("seed", "seed", "dataless"));
            vnd.Add(fdsn);
            vnd.Add(new MimeTypePart("flographit", "gph"));
            var fluxtime = new MimeTypePart("fluxtime");
            fluxtime.Add(new MimeTypePart("clip", "ftc"));
            vnd.Add(fluxtime);
            vnd.Add(new MimeTypePart("framemaker", "fm", "frame", "maker", "book"));
            var frogans = new MimeTypePart("frogans");
            frogans.Add(new MimeTypePart("fnc", "fnc"));
            frogans.Add(new MimeTypePart("ltf", "ltf"));
            vnd.Add(frogans);
            var fsc = new MimeTypePart("fsc");
            fsc.Add(new MimeTypePart("weblaunch", "fsc"));
            vnd.Add(fsc);
            var fujitsu = new MimeTypePart("fujitsu");
            fujitsu.Add(new MimeTypePart("oasys", "oas"));
            fujitsu.Add(new MimeTypePart("oasys2", "oa2"));
            fujitsu.Add(new MimeTypePart("oasys3", "oa3"));
            fujitsu.Add(new MimeTypePart("oasysgp", "fg5"));
            fujitsu.Add(new MimeTypePart("oasysprs", "bh2"));
            vnd.Add(fujitsu);
            var fujixerox = new MimeTypePart("fujixerox");
            fujixerox.Add(new MimeTypePart("ddd", "ddd"));
            // Like the node above, this one both answers for its own type with "xdw" and holds a
            // deeper child whose type ends in ".binder".
            var docuworks = new MimeTypePart("docuworks", "xdw");
            docuworks.Add(new MimeTypePart("binder", "xbd"));
            fujixerox.Add(docuworks);
            vnd.Add(fujixerox);
            vnd.Add(new MimeTypePart("fuzzysheet", "fzs"));
            var genomatix = new MimeTypePart("genomatix");
            genomatix.Add(new MimeTypePart("tuxedo", "txd"));
            vnd.Add(genomatix);
            var geogebra = new MimeTypePart("geogebra");
            geogebra.Add(new MimeTypePart("file", "ggb"));
            geogebra.Add(new MimeTypePart("tool", "ggt"));
            vnd.Add(geogebra);
            vnd.Add(new MimeTypePart("geometry-explorer", "gex", "gre"));
            vnd.Add(new MimeTypePart("geonext", "gxt"));
            vnd.Add(new MimeTypePart("geoplan", "g2w"));
            vnd.Add(new MimeTypePart("geospace", "g3w"));
            vnd.Add(new MimeTypePart("gmx", "gmx"));
            var googleearth = new MimeTypePart("google-earth");
            googleearth.Add(new MimeTypePart("kml+xml", "kml"));
            googleearth.Add(new MimeTypePart("kmz", "kmz"));
            vnd.Add(googleearth);
            vnd.Add(new MimeTypePart("grafeq", "gqf", "gqs"));
            vnd.Add(new MimeTypePart("groove-account", "gac"));
            vnd.Add(new MimeTypePart("groove-help", "ghf"));
            vnd.Add(new MimeTypePart("groove-identity-message", "gim"));
            vnd.Add(new MimeTypePart("groove-injector", "grv"));
            vnd.Add(new MimeTypePart("groove-tool-message", "gtm"));
            vnd.Add(new MimeTypePart("groove-tool-template", "tpl"));
            vnd.Add(new MimeTypePart("groove-vcard", "vcg"));
            vnd.Add(new MimeTypePart("hal+xml", "hal"));
            vnd.Add(new MimeTypePart("handheld-entertainment+xml", "zmm"));
            vnd.Add(new MimeTypePart("hbci", "hbci"));
            var hhe = new MimeTypePart("hhe");
            hhe.Add(new MimeTypePart("lesson-player", "les"));
            vnd.Add(hhe);
            vnd.Add(new MimeTypePart("hp-hpgl", "hpgl"));
            vnd.Add(new MimeTypePart("hp-hpid", "hpid"));
            vnd.Add(new MimeTypePart("hp-hps", "hps"));
            vnd.Add(new MimeTypePart("hp-jlyt", "jlt"));
            vnd.Add(new MimeTypePart("hp-pcl", "pcl"));
            vnd.Add(new MimeTypePart("hp-pclxl", "pclxl"));
            var hydrostatix = new MimeTypePart("hydrostatix");
            // An extension may contain characters such as '-' or '_'. It is compared as one whole
            // string, so the caller has to pass "sfd-hdstx" exactly.
            hydrostatix.Add(new MimeTypePart("sof-data", "sfd-hdstx"));
            vnd.Add(hydrostatix);
            var ibm = new MimeTypePart("ibm");
            ibm.Add(new MimeTypePart("minipay", "mpy"));
            ibm.Add(new MimeTypePart("modcap", "afp", "listafp", "list3820"));
            ibm.Add(new MimeTypePart("rights-management", "irm"));
            ibm.Add(new MimeTypePart("secure-container", "sc"));
            vnd.Add(ibm);
            vnd.Add(new MimeTypePart("iccprofile", "icc", "icm"));
            vnd.Add(new MimeTypePart("igloader", "igl"));
            vnd.Add(new MimeTypePart("immervision-ivp", "ivp"));
            vnd.Add(new MimeTypePart("immervision-ivu", "ivu"));
            var insors = new MimeTypePart("insors");
            insors.Add(new MimeTypePart("igm", "igm"));
            vnd.Add(insors);
            var intercon = new MimeTypePart("intercon");
            intercon.Add(new MimeTypePart("formnet", "xpw", "xpx"));
            vnd.Add(intercon);
            vnd.Add(new MimeTypePart("intergeo", "i2g"));
            var intu = new MimeTypePart("intu");
            intu.Add(new MimeTypePart("qbo", "qbo"));
            intu.Add(new MimeTypePart("qfx", "qfx"));
            vnd.Add(intu);
            var ipunplugged = new MimeTypePart("ipunplugged");
            ipunplugged.Add(new MimeTypePart("rcprofile", "rcprofile"));
            vnd.Add(ipunplugged);
            var irepository = new MimeTypePart("irepository");
            irepository.Add(new MimeTypePart("package+xml", "irp"));
            vnd.Add(irepository);
            var isac = new MimeTypePart("isac");
            isac.Add(new MimeTypePart("fcs", "fcs"));
            vnd.Add(isac);
            vnd.Add(new MimeTypePart("is-xpr", "xpr"));
            vnd.Add(new MimeTypePart("jam", "jam"));
            var jcp = new MimeTypePart("jcp");
            var javame = new MimeTypePart("javame");
            javame.Add(new MimeTypePart("midlet-rms", "rms"));
            jcp.Add(javame);
            vnd.Add(jcp);
            vnd.Add(new MimeTypePart("jisp", "jisp"));
            var joost = new MimeTypePart("joost");
            joost.Add(new MimeTypePart("joda-archive", "joda"));
            vnd.Add(joost);
            vnd.Add(new MimeTypePart("kahootz", "ktz", "ktr"));
            var kde = new MimeTypePart("kde");
            kde.Add(new MimeTypePart("karbon", "karbon"));
            kde.Add(new MimeTypePart("kchart", "chrt"));
            kde.Add(new MimeTypePart("kformula", "kfo"));
            kde.Add(new MimeTypePart("kivio", "flw"));
            kde.Add(new MimeTypePart("kontour", "kon"));
            kde.Add(new MimeTypePart("kpresenter", "kpr", "kpt"));
            kde.Add(new MimeTypePart("kspread", "ksp"));
            kde.Add(new MimeTypePart("kword", "kwd", "kwt"));
            vnd.Add(kde);
            vnd.Add(new MimeTypePart("kenameaapp", "htke"));
            vnd.Add(new MimeTypePart("kidspiration", "kia"));
            vnd.Add(new MimeTypePart("kinar", "kne", "knp"));
            vnd.Add(new MimeTypePart("koan", "skp", "skd", "skt", "skm"));
            vnd.Add(new MimeTypePart("kodak-descriptor", "sse"));
            var las = new MimeTypePart("las");
            las.Add(new MimeTypePart("las+xml", "lasxml"));
            vnd.Add(las);
            var llamagraphics = new MimeTypePart("llamagraphics");
            var lifebalance = new MimeTypePart("life-balance");
            lifebalance.Add(new MimeTypePart("desktop", "lbd"));
            lifebalance.Add(new MimeTypePart("exchange+xml", "lbe"));
            llamagraphics.Add(lifebalance);
            vnd.Add(llamagraphics);
            // An extension may begin with digits. Matching is plain string equality, so "123" is
            // found like any other extension.
            vnd.Add(new MimeTypePart("lotus-1-2-3", "123"));
            vnd.Add(new MimeTypePart("lotus-approach", "apr"));
            vnd.Add(new MimeTypePart("lotus-freelance", "pre"));
            vnd.Add(new MimeTypePart("lotus-notes", "nsf"));
            vnd.Add(new MimeTypePart("lotus-organizer", "org"));
            vnd.Add(new MimeTypePart("lotus-screencam", "scm"));
            vnd.Add(new MimeTypePart("lotus-wordpro", "lwp"));
            var macports = new MimeTypePart("macports");
            macports.Add(new MimeTypePart("portpkg", "portpkg"));
            vnd.Add(macports);
            vnd.Add(new MimeTypePart("mcd", "mcd"));
            vnd.Add(new MimeTypePart("medcalcdata", "mc1"));
            var mediastation = new MimeTypePart("mediastation");
            mediastation.Add(new MimeTypePart("cdkey", "cdkey"));
            vnd.Add(mediastation);
            vnd.Add(new MimeTypePart("mfer", "mwf"));
            vnd.Add(new MimeTypePart("mfmp", "mfm"));
            var micrografx = new MimeTypePart("micrografx");
            micrografx.Add(new MimeTypePart("flo", "flo"));
            micrografx.Add(new MimeTypePart("igx", "igx"));
            vnd.Add(micrografx);
            vnd.Add(new MimeTypePart("mif", "mif"));
            var mobius = new MimeTypePart("mobius");
            mobius.Add(new MimeTypePart("daf", "daf"));
            mobius.Add(new MimeTypePart("dis", "dis"));
            mobius.Add(new MimeTypePart("mbk", "mbk"));
            mobius.Add(new MimeTypePart("mqy", "mqy"));
            mobius.Add(new MimeTypePart("msl", "msl"));
            mobius.Add(new MimeTypePart("plc", "plc"));
            mobius.Add(new MimeTypePart("txf", "txf"));
            vnd.Add(mobius);
            var mophun = new MimeTypePart("mophun");
            mophun.Add(new MimeTypePart("application", "mpn"));
            mophun.Add(new MimeTypePart("certificate", "mpc"));
            vnd.Add(mophun);
            var mozilla = new MimeTypePart("mozilla");
            mozilla.Add(new MimeTypePart("xul+xml", "xul"));
            vnd.Add(mozilla);
            vnd.Add(new MimeTypePart("ms-artgalry", "cil"));
            vnd.Add(new MimeTypePart("ms-cab-compressed", "cab"));
            vnd.Add(new MimeTypePart("mseq", "mseq"));
            // This node lists six extensions of its own and also holds addin, sheet and template
            // branches. Its "macroenabled" descendants share a name with nodes elsewhere. That
            // does not matter, because name matching only compares siblings under the node reached
            // so far.
            var msexcel = new MimeTypePart("ms-excel", "xls", "xlm", "xla", "xlc", "xlt", "xlw");
            var addin = new MimeTypePart("addin");
            // The segment "12" is an ordinary name compared as a string. The leaf sits four dotted
            // segments below vnd, and ToString joins those segments with '.' because every level
            // below the first subtype uses that separator.
            addin.Add(new MimeTypePart("macroenabled") { new MimeTypePart("12", "xlam") });
            msexcel.Add(addin);
            var msExcelSheet = new MimeTypePart("sheet");
            var binary = new MimeTypePart("binary");
            binary.Add(new MimeTypePart("macroenabled") { new MimeTypePart("12", "xlsb") });
            msExcelSheet.Add(binary);
            // A separate "macroenabled" instance is created for each parent. A node keeps one
            // Parent link, and ToString follows that link, so one instance shared by two parents
            // would format only under the parent it was added to last.
            var macroenabled = new MimeTypePart("macroenabled");
            macroenabled.Add(new MimeTypePart("12", "xlsm"));
            msExcelSheet.Add(macroenabled);
            msexcel.Add(msExcelSheet);
            var msExcelTemplate = new MimeTypePart("template");
            var macroenabled2 = new MimeTypePart("macroenabled");
            macroenabled2.Add(new MimeTypePart("12", "xltm"));
            msExcelTemplate.Add(macroenabled2);
            msexcel.Add(msExcelTemplate);
            vnd.Add(msexcel);
            vnd.Add(new MimeTypePart("ms-fontobject", "eot"));
            vnd.Add(new MimeTypePart("ms-htmlhelp", "chm"));
            vnd.Add(new MimeTypePart("ms-ims", "ims"));
            vnd.Add(new MimeTypePart("ms-lrm", "lrm"));
            vnd.Add(new MimeTypePart("ms-officetheme", "thmx"));
            var mspki = new MimeTypePart("ms-pki");
            mspki.Add(new MimeTypePart("seccat", "cat"));
            mspki.Add(new MimeTypePart("stl", "stl"));
            vnd.Add(mspki);
            var powerpoint = new MimeTypePart("ms-powerpoint", "ppt", "pps", "pot");
            var powerpointAddin = new MimeTypePart("addin");
            var powerpointMacroenabled = new MimeTypePart("macroenabled");
            powerpointMacroenabled.Add(new MimeTypePart("12", "ppam"));
            powerpointAddin.Add(powerpointMacroenabled);
            powerpoint.Add(powerpointAddin);
            var presentation = new MimeTypePart("presentation");
            var presentationMacroenabled = new MimeTypePart("macroenabled");
            presentationMacroenabled.Add(new MimeTypePart("12", "pptm"));
            presentation.Add(presentationMacroenabled);
            powerpoint.Add(presentation);
            var slide = new MimeTypePart("slide");
            var slideMacroenabled = new MimeTypePart("macroenabled");
            slideMacroenabled.Add(new MimeTypePart("12", "sldm"));
            slide.Add(slideMacroenabled);
            powerpoint.Add(slide);
            var slideshow = new MimeTypePart("slideshow");
            var slideshowMacroenabled = new MimeTypePart("macroenabled");
            slideshowMacroenabled.Add(new MimeTypePart("12", "ppsm"));
            slideshow.Add(slideshowMacroenabled);
            powerpoint.Add(slideshow);
            var powerpointTemplate = new MimeTypePart("template");
            var powerpointTemplateMacroenabled = new MimeTypePart("macroenabled");
            powerpointTemplateMacroenabled.Add(new MimeTypePart("12", "potm"));
            powerpointTemplate.Add(powerpointTemplateMacroenabled);
            powerpoint.Add(powerpointTemplate);
            vnd.Add(powerpoint);
            vnd.Add(new MimeTypePart("ms-project", "mpp", "mpt"));
            // This node lists no extensions of its own. A query for its exact path succeeds with
            // an empty array, and the nested document and template branches supply the actual
            // extensions.
            var msword = new MimeTypePart("ms-word");
            var wordDocument = new MimeTypePart("document");
            var wordMacroenabled = new MimeTypePart("macroenabled");
            wordMacroenabled.Add(new MimeTypePart("12", "docm"));
            wordDocument.Add(wordMacroenabled);
            msword.Add(wordDocument);
            var wordTemplate = new MimeTypePart("template");
            var wordTemplateMacroenabled = new MimeTypePart("macroenabled");
            wordTemplateMacroenabled.Add(new MimeTypePart("12", "dotm"));
            wordTemplate.Add(wordTemplateMacroenabled);
            msword.Add(wordTemplate);
            vnd.Add(msword);
            vnd.Add(new MimeTypePart("ms-works", "wps", "wks", "wcm", "wdb"));
            vnd.Add(new MimeTypePart("ms-wpl", "wpl"));
            vnd.Add(new MimeTypePart("ms-xpsdocument", "xps"));
            vnd.Add(new MimeTypePart("musician", "mus"));
            var muvee = new MimeTypePart("muvee");
            muvee.Add(new MimeTypePart("style", "msty"));
            vnd.Add(muvee);
            vnd.Add(new MimeTypePart("mynfc", "taglet"));
            var neurolanguage = new MimeTypePart("neurolanguage");
            neurolanguage.Add(new MimeTypePart("nlu", "nlu"));
            vnd.Add(neurolanguage);
            vnd.Add(new MimeTypePart("nitf", "ntf", "nitf"));
            vnd.Add(new MimeTypePart("noblenet-directory", "nnd"));
            vnd.Add(new MimeTypePart("noblenet-sealer", "nns"));
            vnd.Add(new MimeTypePart("noblenet-web", "nnw"));
            var nokia = new MimeTypePart("nokia");
            var ngage = new MimeTypePart("n-gage");
            ngage.Add(new MimeTypePart("data", "ngdat"));
            var symbian = new MimeTypePart("symbian");
            symbian.Add(new MimeTypePart("install", "n-gage"));
            ngage.Add(symbian);
            nokia.Add(ngage);
            nokia.Add(new MimeTypePart("radio-preset", "rpst"));
            nokia.Add(new MimeTypePart("radio-presets", "rpss"));
            vnd.Add(nokia);
            var novadigm = new MimeTypePart("novadigm");
            novadigm.Add(new MimeTypePart("edm", "edm"));
            novadigm.Add(new MimeTypePart("edx", "edx"));
            novadigm.Add(new MimeTypePart("ext", "ext"));
            vnd.Add(novadigm);
            var oasis = new MimeTypePart("oasis");
            var opendocument = new MimeTypePart("opendocument");
            opendocument.Add(new MimeTypePart("chart", "odc"));
            opendocument.Add(new MimeTypePart("chart-template", "otc"));
            opendocument.Add(new MimeTypePart("database", "odb"));
            opendocument.Add(new MimeTypePart("formula", "odf"));
            opendocument.Add(new MimeTypePart("formula-template", "odft"));
            opendocument.Add(new MimeTypePart("graphics", "odg"));
            opendocument.Add(new MimeTypePart("graphics-template", "otg"));
            opendocument.Add(new MimeTypePart("image", "odi"));
            opendocument.Add(new MimeTypePart("image-template", "oti"));
            opendocument.Add(new MimeTypePart("presentation", "odp"));
            opendocument.Add(new MimeTypePart("presentation-template", "otp"));
            opendocument.Add(new MimeTypePart("spreadsheet", "ods"));
            opendocument.Add(new MimeTypePart("spreadsheet-template", "ots"));
            opendocument.Add(new MimeTypePart("text", "odt"));
            opendocument.Add(new MimeTypePart("text-master", "odm"));
            opendocument.Add(new MimeTypePart("text-template", "ott"));
            opendocument.Add(new MimeTypePart("text-web", "oth"));
            oasis.Add(opendocument);
            vnd.Add(oasis);
            vnd.Add(new MimeTypePart("olpc-sugar", "xo"));
            var oma = new MimeTypePart("oma");
            oma.Add(new MimeTypePart("dd2+xml", "dd2"));
            vnd.Add(oma);
            var openofficeorg = new MimeTypePart("openofficeorg");
            openofficeorg.Add(new MimeTypePart("extension", "oxt"));
            vnd.Add(openofficeorg);
            // The hyphenated name stays a single level. Its leaves are reached through
            // application, vnd, this node, the ml branch and the leaf name, so their type strings
            // have four segments after the slash.
            var openxmlformatsofficedocument = new MimeTypePart("openxmlformats-officedocument");
            var presentationml = new MimeTypePart("presentationml");
            presentationml.Add(new MimeTypePart("presentation", "pptx"));
            presentationml.Add(new MimeTypePart("slide", "sldx"));
            presentationml.Add(new MimeTypePart("slideshow", "ppsx"));
            presentationml.Add(new MimeTypePart("template", "potx"));
            openxmlformatsofficedocument.Add(presentationml);
            var spreadsheetml = new MimeTypePart("spreadsheetml");
            spreadsheetml.Add(new MimeTypePart("sheet", "xlsx"));
            spreadsheetml.Add(new MimeTypePart("template", "xltx"));
            openxmlformatsofficedocument.Add(spreadsheetml);
            var wordprocessingml = new MimeTypePart("wordprocessingml");
            wordprocessingml.Add(new MimeTypePart("document", "docx"));
            wordprocessingml.Add(new MimeTypePart("template", "dotx"));
            openxmlformatsofficedocument.Add(wordprocessingml);
            vnd.Add(openxmlformatsofficedocument);
            var osgeo = new MimeTypePart("osgeo");
            var mapguide = new MimeTypePart("mapguide");
            mapguide.Add(new MimeTypePart("package", "mgp"));
            osgeo.Add(mapguide);
            vnd.Add(osgeo);
            // One initializer may list several children. They are added left to right, and that is
            // also the order in which they are searched.
            vnd.Add(new MimeTypePart("osgi") { new MimeTypePart("dp", "dp"), new MimeTypePart("subsystem", "esa") });
            vnd.Add(new MimeTypePart("palm", "pdb", "pqa", "oprc"));
            vnd.Add(new MimeTypePart("pawaafile", "paw"));
            vnd.Add(new MimeTypePart("pg") { new MimeTypePart("format", "str"), new MimeTypePart("osasli", "ei6") });
            vnd.Add(new MimeTypePart("picsel", "efif"));
            vnd.Add(new MimeTypePart("pmi") { new MimeTypePart("widget", "wg") });
            vnd.Add(new MimeTypePart("pocketlearn", "plf"));
            vnd.Add(new MimeTypePart("powerbuilder6", "pbd"));
            vnd.Add(new MimeTypePart("previewsystems") { new MimeTypePart("box", "box") });
            vnd.Add(new MimeTypePart("proteus") { new MimeTypePart("magazine", "mgz") });
            vnd.Add(new MimeTypePart("publishare-delta-tree", "qps"));
            vnd.Add(new MimeTypePart("pvi") { new MimeTypePart("ptid1", "ptid") });
            vnd.Add(new MimeTypePart("quark") { new MimeTypePart("quarkxpress", "qxd", "qxt", "qwd", "qwt", "qxl", "qxb") });
            vnd.Add(new MimeTypePart("realvnc") { new MimeTypePart("bed", "bed") });
            vnd.Add(new MimeTypePart("recordare") { new MimeTypePart("musicxml", "mxl"), new MimeTypePart("musicxml+xml", "musicxml") });
            vnd.Add(new MimeTypePart("rig") { new MimeTypePart("cryptonote", "cryptonote") });
            vnd.Add(new MimeTypePart("rim") { new MimeTypePart("cod", "cod") });
            vnd.Add(new MimeTypePart("rn-realmedia", "rm"));
            vnd.Add(new MimeTypePart("rn-realmedia-vbr", "rmvb"));
            vnd.Add(new MimeTypePart("route66") { new MimeTypePart("link66+xml", "link66") });
            vnd.Add(new MimeTypePart("sailingtracker") { new MimeTypePart("track", "st") });
            vnd.Add(new MimeTypePart("seemail", "see"));
            vnd.Add(new MimeTypePart("sema", "sema"));
            vnd.Add(new MimeTypePart("semd", "semd"));
            vnd.Add(new MimeTypePart("semf", "semf"));
            var shana = new MimeTypePart("shana");
            // An initializer result can be passed straight to Add on an existing parent. The inner
            // node is linked to its four children first, and then it is linked to this parent.
            shana.Add(new MimeTypePart("informed") { new MimeTypePart("formdata", "ifm"), new MimeTypePart("formtemplate", "itp"), new MimeTypePart("interchange", "iif"), new MimeTypePart("package", "ipk") });
            vnd.Add(shana);
            vnd.Add(new MimeTypePart("simtech-mindmapper", "twd", "twds"));
            vnd.Add(new MimeTypePart("smaf", "mmf"));
            vnd.Add(new MimeTypePart("smart") { new MimeTypePart("teacher", "teacher") });
            vnd.Add(new MimeTypePart("solent") { new MimeTypePart("sdkm+xml", "sdkm", "sdkd") });
            vnd.Add(new MimeTypePart("spotfire") { new MimeTypePart("dxp", "dxp"), new MimeTypePart("sfs", "sfs") });
            vnd.Add(new MimeTypePart("stardivision") { new MimeTypePart("calc", "sdc"), new MimeTypePart("draw", "sda"), new MimeTypePart("impress", "sdd"), new MimeTypePart("math", "smf"), new MimeTypePart("writer", "sdw", "vor"), new MimeTypePart("writer-global", "sgl") });
            vnd.Add(new MimeTypePart("stepmania") { new MimeTypePart("package", "smzip"), new MimeTypePart("stepchart", "sm") });
            var sun = new MimeTypePart("sun");
            var sunxml = new MimeTypePart("xml");
            // Another node with both an extension and a child. Its "template" child yields a type
            // one segment deeper, with its own distinct extension.
            var xmlCalc = new MimeTypePart("calc", "sxc");
            xmlCalc.Add(new MimeTypePart("template", "stc"));
            sunxml.Add(xmlCalc);
            var xmlDraw = new MimeTypePart("draw", "sxd");
            xmlDraw.Add(new MimeTypePart("template", "std"));
            sunxml.Add(xmlDraw);
            var xmlImpress = new MimeTypePart("impress", "sxi");
            xmlImpress.Add(new MimeTypePart("template", "sti"));
            sunxml.Add(xmlImpress);
            sunxml.Add(new MimeTypePart("math", "sxm"));
            sunxml.Add(new MimeTypePart("writer", "sxw") { new MimeTypePart("global", "sxg"), new MimeTypePart("template", "stw") });
            sun.Add(sunxml);
            vnd.Add(sun);
            vnd.Add(new MimeTypePart("sus-calendar", "sus", "susp"));
            vnd.Add(new MimeTypePart("svd", "svd"));
            vnd.Add(new MimeTypePart("symbian") { new MimeTypePart("install", "sis", "sisx") });
            vnd.Add(new MimeTypePart("syncml") { new MimeTypePart("dm+wbxml", "bdm"), new MimeTypePart("dm+xml", "xdm") });
            vnd.Add(new MimeTypePart("syncml+xml", "xsm"));
            vnd.Add(new MimeTypePart("tao") { new MimeTypePart("intent-module-archive", "tao") });
            vnd.Add(new MimeTypePart("tcpdump") { new MimeTypePart("pcap", "pcap", "cap", "dmp") });
            vnd.Add(new MimeTypePart("tmobile-livetv", "tmo"));
            vnd.Add(new MimeTypePart("trid") { new MimeTypePart("tpt", "tpt") });
            vnd.Add(new MimeTypePart("triscape") { new MimeTypePart("mxs", "mxs") });
            vnd.Add(new MimeTypePart("trueapp", "tra"));
            vnd.Add(new MimeTypePart("ufdl", "ufd", "ufdl"));
            vnd.Add(new MimeTypePart("uiq") { new MimeTypePart("theme", "utz") });
            vnd.Add(new MimeTypePart("umajin", "umj"));
            vnd.Add(new MimeTypePart("unity", "unityweb"));
            vnd.Add(new MimeTypePart("uoml+xml", "uoml"));
            vnd.Add(new MimeTypePart("vcx", "vcx"));
            vnd.Add(new MimeTypePart("visio", "vsd", "vst", "vss", "vsw"));
            vnd.Add(new MimeTypePart("visionary", "vis"));
            vnd.Add(new MimeTypePart("vsf", "vsf"));
            vnd.Add(new MimeTypePart("wap") { new MimeTypePart("wbxml", "wbxml"), new MimeTypePart("wmlc", "wmlc"), new MimeTypePart("wmlscriptc", "wmlsc") });
            vnd.Add(new MimeTypePart("webturbo", "wtb"));
            vnd.Add(new MimeTypePart("wolfram") { new MimeTypePart("player", "nbp") });
            vnd.Add(new MimeTypePart("wordperfect", "wpd"));
            vnd.Add(new MimeTypePart("wqd", "wqd"));
            vnd.Add(new MimeTypePart("wt") { new MimeTypePart("stf", "stf") });
            vnd.Add(new MimeTypePart("xara", "xar"));
            vnd.Add(new MimeTypePart("xfdl", "xfdl"));
            var yamaha = new MimeTypePart("yamaha");
            yamaha.Add(new MimeTypePart("hv-dic", "hvd"));
            yamaha.Add(new MimeTypePart("hv-script", "hvs"));
            yamaha.Add(new MimeTypePart("hv-voice", "hvp"));
            yamaha.Add(new MimeTypePart("openscoreformat") { new MimeTypePart("osfpvg+xml", "osf") });
            yamaha.Add(new MimeTypePart("smaf-audio", "saf"));
            yamaha.Add(new MimeTypePart("smaf-phrase", "spf"));
            vnd.Add(yamaha);
            vnd.Add(new MimeTypePart("yellowriver-custom-menu", "cmp"));
            vnd.Add(new MimeTypePart("zul", "zir", "zirz"));
            vnd.Add(new MimeTypePart("zzazz") { new MimeTypePart("deck+xml", "zaz") });
            // vnd joins application's children here, after the entries added above it. Every
            // extension in the vnd subtree is therefore searched before the entries added below
            // this call.
            application.Add(vnd);
            application.Add(new MimeTypePart("voicexml+xml", "vxml"));
            application.Add(new MimeTypePart("widget", "wgt"));
            application.Add(new MimeTypePart("winhlp", "hlp"));
            application.Add(new MimeTypePart("wsdl+xml", "wsdl"));
            application.Add(new MimeTypePart("wspolicy+xml", "wspolicy"));
            // The entries from here on are application's remaining direct children, appended after
            // vnd. A leading "x-" is part of the name segment and is matched like any other
            // characters.
            application.Add(new MimeTypePart("x-7z-compressed", "7z"));
            application.Add(new MimeTypePart("x-abiword", "abw"));
            application.Add(new MimeTypePart("x-ace-compressed", "ace"));
            application.Add(new MimeTypePart("xaml+xml", "xaml"));
            application.Add(new MimeTypePart("x-apple-diskimage", "dmg"));
            application.Add(new MimeTypePart("x-authorware-bin", "aab", "x32", "u32", "vox"));
            application.Add(new MimeTypePart("x-authorware-map", "aam"));
            application.Add(new MimeTypePart("x-authorware-seg", "aas"));
            application.Add(new MimeTypePart("x-bcpio", "bcpio"));
            application.Add(new MimeTypePart("x-bittorrent", "torrent"));
            application.Add(new MimeTypePart("x-blorb", "blb", "blorb"));
            application.Add(new MimeTypePart("x-bzip", "bz"));
            application.Add(new MimeTypePart("x-bzip2", "bz2", "boz"));
            application.Add(new MimeTypePart("xcap-diff+xml", "xdf"));
            application.Add(new MimeTypePart("x-cbr", "cbr", "cba", "cbt", "cbz", "cb7"));
            application.Add(new MimeTypePart("x-cdlink", "vcd"));
            application.Add(new MimeTypePart("x-cfs-compressed", "cfs"));
            application.Add(new MimeTypePart("x-chat", "chat"));
            application.Add(new MimeTypePart("x-chess-pgn", "pgn"));
            application.Add(new MimeTypePart("x-conference", "nsc"));
            application.Add(new MimeTypePart("x-cpio", "cpio"));
            application.Add(new MimeTypePart("x-csh", "csh"));
            application.Add(new MimeTypePart("x-debian-package", "deb", "udeb"));
            application.Add(new MimeTypePart("x-dgc-compressed", "dgc"));
            application.Add(new MimeTypePart("x-director", "dir", "dcr", "dxr", "cst", "cct", "cxt", "w3d", "fgd", "swa"));
            application.Add(new MimeTypePart("x-doom", "wad"));
            application.Add(new MimeTypePart("x-dtbncx+xml", "ncx"));
            application.Add(new MimeTypePart("x-dtbook+xml", "dtb"));
            application.Add(new MimeTypePart("x-dtbresource+xml", "res"));
            application.Add(new MimeTypePart("x-dvi", "dvi"));
            application.Add(new MimeTypePart("xenc+xml", "xenc"));
            application.Add(new MimeTypePart("x-envoy", "evy"));
            application.Add(new MimeTypePart("x-eva", "eva"));
            application.Add(new MimeTypePart("x-font-bdf", "bdf"));
            application.Add(new MimeTypePart("x-font-ghostscript", "gsf"));
            application.Add(new MimeTypePart("x-font-linux-psf", "psf"));
            application.Add(new MimeTypePart("x-font-otf", "otf"));
            application.Add(new MimeTypePart("x-font-pcf", "pcf"));
            application.Add(new MimeTypePart("x-font-snf", "snf"));
            application.Add(new MimeTypePart("x-font-ttf", "ttf", "ttc"));
            application.Add(new MimeTypePart("x-font-type1", "pfa", "pfb", "pfm", "afm"));
            application.Add(new MimeTypePart("x-freearc", "arc"));
            application.Add(new MimeTypePart("x-futuresplash", "spl"));
            application.Add(new MimeTypePart("x-gca-compressed", "gca"));
            application.Add(new MimeTypePart("x-glulx", "ulx"));
            application.Add(new MimeTypePart("x-gnumeric", "gnumeric"));
            application.Add(new MimeTypePart("x-gramps-xml", "gramps"));
            application.Add(new MimeTypePart("x-gtar", "gtar"));
            application.Add(new MimeTypePart("x-hdf", "hdf"));
            application.Add(new MimeTypePart("xhtml+xml", "xhtml", "xht"));
            application.Add(new MimeTypePart("x-install-instructions", "install"));
            application.Add(new MimeTypePart("x-iso9660-image", "iso"));
            application.Add(new MimeTypePart("x-java-jnlp-file", "jnlp"));
            application.Add(new MimeTypePart("x-latex", "latex"));
            application.Add(new MimeTypePart("x-lzh-compressed", "lzh", "lha"));
            application.Add(new MimeTypePart("x-mie", "mie"));
            // application/xml lists "xml" and "xsl". Because extensions are compared as whole
            // strings, "xslt" does not match here and falls through to its own entry further down.
            application.Add(new MimeTypePart("xml", "xml", "xsl"));
            application.Add(new MimeTypePart("xml-dtd", "dtd"));
            application.Add(new MimeTypePart("x-mobipocket-ebook", "prc", "mobi"));
            application.Add(new MimeTypePart("x-msaccess", "mdb"));
            // An extension may equal a node name. The reverse search compares only Extensions,
            // never Name, so "application" maps to "application/x-ms-application".
            application.Add(new MimeTypePart("x-ms-application", "application"));
            application.Add(new MimeTypePart("x-msbinder", "obd"));
            application.Add(new MimeTypePart("x-mscardfile", "crd"));
            application.Add(new MimeTypePart("x-msclip", "clp"));
            application.Add(new MimeTypePart("x-msdownload", "exe", "dll", "com", "bat", "msi"));
            application.Add(new MimeTypePart("x-msmediaview", "mvb", "m13", "m14"));
            // This entry lists "wmz", and so does a later application entry. Because this one is
            // added first and the search stops at the first hit, TryGetMimeType("wmz") returns
            // this type.
            application.Add(new MimeTypePart("x-msmetafile", "wmf", "wmz", "emf", "emz"));
            application.Add(new MimeTypePart("x-msmoney", "mny"));
            application.Add(new MimeTypePart("x-mspublisher", "pub"));
            application.Add(new MimeTypePart("x-msschedule", "scd"));
            application.Add(new MimeTypePart("x-ms-shortcut", "lnk"));
            application.Add(new MimeTypePart("x-msterminal", "trm"));
            application.Add(new MimeTypePart("x-ms-wmd", "wmd"));
            // Both TryGetExtensions on this type and the node itself still work, but "wmz" never
            // resolves here: an earlier sibling also lists it and is found first.
            application.Add(new MimeTypePart("x-ms-wmz", "wmz"));
            application.Add(new MimeTypePart("x-mswrite", "wri"));
            application.Add(new MimeTypePart("x-ms-xbap", "xbap"));
            application.Add(new MimeTypePart("x-netcdf", "nc", "cdf"));
            application.Add(new MimeTypePart("x-nzb", "nzb"));
            application.Add(new MimeTypePart("xop+xml", "xop"));
            application.Add(new MimeTypePart("x-pkcs12", "p12", "pfx"));
            application.Add(new MimeTypePart("x-pkcs7-certificates", "p7b", "spc"));
            application.Add(new MimeTypePart("x-pkcs7-certreqresp", "p7r"));
            application.Add(new MimeTypePart("xproc+xml", "xpl"));
            application.Add(new MimeTypePart("x-rar-compressed", "rar"));
            application.Add(new MimeTypePart("x-research-info-systems", "ris"));
            application.Add(new MimeTypePart("x-sh", "sh"));
            application.Add(new MimeTypePart("x-shar", "shar"));
            application.Add(new MimeTypePart("x-shockwave-flash", "swf"));
            application.Add(new MimeTypePart("x-silverlight-app", "xap"));
            application.Add(new MimeTypePart("xslt+xml", "xslt"));
            application.Add(new MimeTypePart("xspf+xml", "xspf"));
            application.Add(new MimeTypePart("x-sql", "sql"));
            application.Add(new MimeTypePart("x-stuffit", "sit"));
            application.Add(new MimeTypePart("x-stuffitx", "sitx"));
            application.Add(new MimeTypePart("x-subrip", "srt"));
            application.Add(new MimeTypePart("x-sv4cpio", "sv4cpio"));
            application.Add(new MimeTypePart("x-sv4crc", "sv4crc"));
            application.Add(new MimeTypePart("x-t3vm-image", "t3"));
            application.Add(new MimeTypePart("x-tads", "gam"));
            application.Add(new MimeTypePart("x-tar", "tar"));
            application.Add(new MimeTypePart("x-tcl", "tcl"));
            application.Add(new MimeTypePart("x-tex", "tex"));
            application.Add(new MimeTypePart("x-texinfo", "texinfo", "texi"));
            application.Add(new MimeTypePart("x-tex-tfm", "tfm"));
            application.Add(new MimeTypePart("x-tgif", "obj"));
            application.Add(new MimeTypePart("x-ustar", "ustar"));
            application.Add(new MimeTypePart("xv+xml", "mxml", "xhvml", "xvml", "xvm"));
            application.Add(new MimeTypePart("x-wais-source", "src"));
            application.Add(new MimeTypePart("x-x509-ca-cert", "der", "crt"));
            application.Add(new MimeTypePart("x-xfig", "fig"));
            application.Add(new MimeTypePart("x-xliff+xml", "xlf"));
            application.Add(new MimeTypePart("x-xpinstall", "xpi"));
            application.Add(new MimeTypePart("x-xz", "xz"));
            // Eight numbered extensions on one node. Any of "z1" through "z8" maps back to this
            // type, and TryGetExtensions returns all eight in order.
            application.Add(new MimeTypePart("x-zmachine", "z1", "z2", "z3", "z4", "z5", "z6", "z7", "z8"));
            application.Add(new MimeTypePart("yang", "yang"));
            application.Add(new MimeTypePart("yin+xml", "yin"));
            application.Add(new MimeTypePart("zip", "zip"));
            // Attaching application to the root first makes it the first top-level type searched.
            // An extension it lists takes precedence over the same extension under audio, image,
            // text or the later types.
            root.Add(application);
            // audio is the second top-level type. Its extensions are searched only after the whole
            // application subtree has been searched without a match.
            var audio = new MimeTypePart("audio");
            audio.Add(new MimeTypePart("adpcm", "adp"));
            audio.Add(new MimeTypePart("basic", "au", "snd"));
            audio.Add(new MimeTypePart("midi", "mid", "midi", "kar", "rmi"));
            audio.Add(new MimeTypePart("mp4", "m4a", "mp4a"));
            audio.Add(new MimeTypePart("mpeg", "mpga", "mp2", "mp2a", "mp3", "m2a", "m3a"));
            // "ogg" resolves here. application/ogg lists "ogx" and video/ogg lists "ogv", and
            // neither of those equals "ogg".
            audio.Add(new MimeTypePart("ogg", "oga", "ogg", "spx"));
            audio.Add(new MimeTypePart("s3m", "s3m"));
            audio.Add(new MimeTypePart("silk", "sil"));
            var vndAudio = new MimeTypePart("vnd");
            // This innermost node has neither extensions nor children. TryGetExtensions for
            // "audio/vnd.dece.audio" returns true with an empty array, and TryGetMimeType can
            // never land on this node.
            vndAudio.Add(new MimeTypePart("dece") { new MimeTypePart("audio") });
            vndAudio.Add(new MimeTypePart("digital-winds", "eol"));
            vndAudio.Add(new MimeTypePart("dra", "dra"));
            // This node answers for its own type with "dts" and also holds a child one segment
            // deeper that lists "dtshd".
            var dts = new MimeTypePart("dts", "dts");
            dts.Add(new MimeTypePart("hd", "dtshd"));
            vndAudio.Add(dts);
            vndAudio.Add(new MimeTypePart("lucent") { new MimeTypePart("voice", "lvp") });
            var msplayready = new MimeTypePart("ms-playready");
            msplayready.Add(new MimeTypePart("media") { new MimeTypePart("pya", "pya") });
            vndAudio.Add(msplayready);
            vndAudio.Add(new MimeTypePart("nuera") { new MimeTypePart("ecelp4800", "ecelp4800"), new MimeTypePart("ecelp7470", "ecelp7470"), new MimeTypePart("ecelp9600", "ecelp9600") });
            vndAudio.Add(new MimeTypePart("rip", "rip"));
            audio.Add(vndAudio);
            audio.Add(new MimeTypePart("webm", "weba"));
            audio.Add(new MimeTypePart("x-aac", "aac"));
            audio.Add(new MimeTypePart("x-aiff", "aif", "aiff", "aifc"));
            audio.Add(new MimeTypePart("x-caf", "caf"));
            audio.Add(new MimeTypePart("x-flac", "flac"));
            audio.Add(new MimeTypePart("xm", "xm"));
            audio.Add(new MimeTypePart("x-matroska", "mka"));
            audio.Add(new MimeTypePart("x-mpegurl", "m3u"));
            audio.Add(new MimeTypePart("x-ms-wax", "wax"));
            audio.Add(new MimeTypePart("x-ms-wma", "wma"));
            audio.Add(new MimeTypePart("x-pn-realaudio", "ram", "ra"));
            audio.Add(new MimeTypePart("x-pn-realaudio-plugin", "rmp"));
            audio.Add(new MimeTypePart("x-wav", "wav"));
            root.Add(audio);
            var chemical = new MimeTypePart("chemical");
            chemical.Add(new MimeTypePart("x-cdx", "cdx"));
            chemical.Add(new MimeTypePart("x-cif", "cif"));
            chemical.Add(new MimeTypePart("x-cmdf", "cmdf"));
            chemical.Add(new MimeTypePart("x-cml", "cml"));
            chemical.Add(new MimeTypePart("x-csml", "csml"));
            chemical.Add(new MimeTypePart("x-xyz", "xyz"));
            root.Add(chemical);
            var image = new MimeTypePart("image");
            image.Add(new MimeTypePart("bmp", "bmp"));
            image.Add(new MimeTypePart("cgm", "cgm"));
            image.Add(new MimeTypePart("g3fax", "g3"));
            image.Add(new MimeTypePart("gif", "gif"));
            image.Add(new MimeTypePart("ief", "ief"));
            // "jpeg", "jpg" and "jpe" resolve to "image/jpeg", because this node is added before
            // the pjpeg node that lists the same three.
            image.Add(new MimeTypePart("jpeg", "jpeg", "jpg", "jpe"));
            image.Add(new MimeTypePart("ktx", "ktx"));
            // TryGetExtensions("image/pjpeg") returns all five extensions. In the reverse search
            // only "jfif" reaches this node, since the jpeg sibling above claims the other four
            // first.
            image.Add(new MimeTypePart("pjpeg", "jfif", "jpg", "jpeg", "jpe"));
            image.Add(new MimeTypePart("png", "png"));
            image.Add(new MimeTypePart("prs") { new MimeTypePart("btif", "btif") });
            image.Add(new MimeTypePart("sgi", "sgi"));
            image.Add(new MimeTypePart("svg+xml", "svg", "svgz"));
            image.Add(new MimeTypePart("tiff", "tiff", "tif"));
            var vndImage = new MimeTypePart("vnd");
            vndImage.Add(new MimeTypePart("adobe") { new MimeTypePart("photoshop", "psd") });
            var dece_vndimage = new MimeTypePart("dece");
            dece_vndimage.Add(new MimeTypePart("graphic", "uvi", "uvvi", "uvg", "uvvg"));
            vndImage.Add(dece_vndimage);
            vndImage.Add(new MimeTypePart("djvu", "djvu", "djv"));
            // image/vnd.dvb.subtitle lists "sub", as does text/vnd.dvb.subtitle. image is attached
            // to the root before text, so TryGetMimeType("sub") returns the image type.
            vndImage.Add(new MimeTypePart("dvb") { new MimeTypePart("subtitle", "sub") });
            vndImage.Add(new MimeTypePart("dwg", "dwg"));
            vndImage.Add(new MimeTypePart("dxf", "dxf"));
            vndImage.Add(new MimeTypePart("fastbidsheet", "fbs"));
            // These two leaves list "fpx" and "fst". The two leaves of the branch added after them
            // repeat those extensions, and these are found first.
            vndImage.Add(new MimeTypePart("fpx", "fpx"));
            vndImage.Add(new MimeTypePart("fst", "fst"));
            var fujixerox_vndimage = new MimeTypePart("fujixerox");
            // Both leaves here repeat extensions of earlier siblings of their parent.
            // TryGetMimeType never returns these types, although TryGetExtensions on their exact
            // paths still works.
            fujixerox_vndimage.Add(new MimeTypePart("edmics-mmr", "fpx"));
            fujixerox_vndimage.Add(new MimeTypePart("edmics-rlc", "fst"));
            vndImage.Add(fujixerox_vndimage);
            vndImage.Add(new MimeTypePart("ms-modi", "mdi"));
            vndImage.Add(new MimeTypePart("ms-photo", "wdp"));
            vndImage.Add(new MimeTypePart("net-fpx", "npx"));
            vndImage.Add(new MimeTypePart("wap") { new MimeTypePart("wbmp", "wbmp") });
            vndImage.Add(new MimeTypePart("xiff", "xif"));
            image.Add(vndImage);
            image.Add(new MimeTypePart("webp", "webp"));
            image.Add(new MimeTypePart("x-3ds", "3ds"));
            image.Add(new MimeTypePart("x-cmu-raster", "ras"));
            image.Add(new MimeTypePart("x-cmx", "cmx"));
            image.Add(new MimeTypePart("x-freehand", "fh", "fhc", "fh4", "fh5", "fh7"));
            image.Add(new MimeTypePart("x-icon", "ico"));
            image.Add(new MimeTypePart("x-mrsid-image", "sid"));
            image.Add(new MimeTypePart("x-pcx", "pcx"));
            image.Add(new MimeTypePart("x-pict", "pic", "pct"));
            image.Add(new MimeTypePart("x-portable-anymap", "pnm"));
            image.Add(new MimeTypePart("x-portable-bitmap", "pbm"));
            image.Add(new MimeTypePart("x-portable-graymap", "pgm"));
            image.Add(new MimeTypePart("x-portable-pixmap", "ppm"));
            image.Add(new MimeTypePart("x-rgb", "rgb"));
            image.Add(new MimeTypePart("x-tga", "tga"));
            image.Add(new MimeTypePart("x-xbitmap", "xbm"));
            image.Add(new MimeTypePart("x-xpixmap", "xpm"));
            image.Add(new MimeTypePart("x-xwindowdump", "xwd"));
            root.Add(image);
            var message = new MimeTypePart("message");
            message.Add(new MimeTypePart("rfc822", "eml", "mime"));
            root.Add(message);
            var model = new MimeTypePart("model");
            model.Add(new MimeTypePart("iges", "igs", "iges"));
            model.Add(new MimeTypePart("mesh", "msh", "mesh", "silo"));
            // Model vendor types are given in one initializer. Each child is a leaf whose type is
            // "model/vnd." followed by its name, in the listed order.
            model.Add(new MimeTypePart("vnd") { new MimeTypePart("collada+xml", "dae"), new MimeTypePart("dwf", "dwf"), new MimeTypePart("gdl", "gdl"), new MimeTypePart("gtw", "gtw"), new MimeTypePart("mts", "mts"), new MimeTypePart("vtu", "vtu") });
            model.Add(new MimeTypePart("vrml", "wrl", "vrml"));
            model.Add(new MimeTypePart("x3d+binary", "x3db", "x3dbz"));
            model.Add(new MimeTypePart("x3d+vrml", "x3dv", "x3dvz"));
            model.Add(new MimeTypePart("x3d+xml", "x3d", "x3dz"));
            root.Add(model);
            var text = new MimeTypePart("text");
            text.Add(new MimeTypePart("cache-manifest", "appcache"));
            text.Add(new MimeTypePart("calendar", "ics", "ifb"));
            text.Add(new MimeTypePart("css", "css"));
            text.Add(new MimeTypePart("csv", "csv"));
            text.Add(new MimeTypePart("html", "html", "htm"));
            text.Add(new MimeTypePart("n3", "n3"));
            // "list" resolves here even though an earlier node lists "listafp" and "list3820".
            // Contains compares whole strings, so those do not count as matches for "list".
            text.Add(new MimeTypePart("plain", "txt", "text", "conf", "def", "list", "log", "in"));
            // Nested initializers build three levels at once. The inner node is filled before the
            // middle one, and the middle one before prs. TryGetExtensions("text/prs.lines.tag")
            // yields { "dsc" }.
            var textprs = new MimeTypePart("prs") { new MimeTypePart("lines") { new MimeTypePart("tag", "dsc") } };
            text.Add(textprs);
            text.Add(new MimeTypePart("richtext", "rtx"));
            text.Add(new MimeTypePart("sgml", "sgml", "sgm"));
            text.Add(new MimeTypePart("tab-separated-values", "tsv"));
            text.Add(new MimeTypePart("troff", "t", "tr", "roff", "man", "me", "ms"));
            text.Add(new MimeTypePart("turtle", "ttl"));
            text.Add(new MimeTypePart("uri-list", "uri", "uris", "urls"));
            text.Add(new MimeTypePart("vcard", "vcard"));
            var textvnd = new MimeTypePart("vnd");
            // An initializer can follow a constructor that also sets extensions. This node answers
            // for "curl" and holds three children with their own extensions.
            textvnd.Add(new MimeTypePart("curl", "curl") { new MimeTypePart("dcurl", "dcurl"), new MimeTypePart("mcurl", "mcurl"), new MimeTypePart("scurl", "scurl") });
            // "sub" never resolves to this type, because the image/vnd.dvb.subtitle node is met
            // earlier in the search. Its path still returns { "sub" } from TryGetExtensions.
            textvnd.Add(new MimeTypePart("dvb") { new MimeTypePart("subtitle", "sub") });
            textvnd.Add(new MimeTypePart("fly", "fly"));
            textvnd.Add(new MimeTypePart("fmi") { new MimeTypePart("flexstor", "flx") });
            textvnd.Add(new MimeTypePart("graphviz", "gv"));
            textvnd.Add(new MimeTypePart("in3d") { new MimeTypePart("3dml", "3dml"), new MimeTypePart("spot", "spot") });
            textvnd.Add(new MimeTypePart("sun") { new MimeTypePart("j2me") { new MimeTypePart("app-descriptor", "jad") } });
            textvnd.Add(new MimeTypePart("wap") { new MimeTypePart("wml", "wml"), new MimeTypePart("wmlscript", "wmls") });
            text.Add(textvnd);
            text.Add(new MimeTypePart("x-asm", "s", "asm"));
            // Single-letter extensions such as "c" and "h" match only when the whole string is
            // equal, so "cs" or "hpp" find nothing here.
            text.Add(new MimeTypePart("x-c", "c", "cc", "cxx", "cpp", "h", "hh", "dic"));
            text.Add(new MimeTypePart("x-fortran", "f", "for", "f77", "f90"));
            text.Add(new MimeTypePart("x-java-source", "java"));
            text.Add(new MimeTypePart("x-nfo", "nfo"));
            text.Add(new MimeTypePart("x-opml", "opml"));
            text.Add(new MimeTypePart("x-pascal", "p", "pas"));
            text.Add(new MimeTypePart("x-setext", "etx"));
            text.Add(new MimeTypePart("x-sfv", "sfv"));
            text.Add(new MimeTypePart("x-uuencode", "uu"));
            text.Add(new MimeTypePart("x-vcalendar", "vcs"));
            text.Add(new MimeTypePart("x-vcard", "vcf"));
            root.Add(text);
            var video = new MimeTypePart("video");
            video.Add(new MimeTypePart("3gpp", "3gp"));
            video.Add(new MimeTypePart("3gpp2", "3g2"));
            video.Add(new MimeTypePart("h261", "h261"));
            video.Add(new MimeTypePart("h263", "h263"));
            video.Add(new MimeTypePart("h264", "h264"));
            video.Add(new MimeTypePart("jpeg", "jpgv"));
            video.Add(new MimeTypePart("jpm", "jpm", "jpgm"));
            video.Add(new MimeTypePart("mj2", "mj2", "mjp2"));
            // "mp4" resolves to "video/mp4". application/mp4 lists "mp4s" and audio/mp4 lists
            // "m4a" and "mp4a", and exact comparison keeps them apart.
            video.Add(new MimeTypePart("mp4", "mp4", "mp4v", "mpg4"));
            video.Add(new MimeTypePart("mpeg", "mpeg", "mpg", "mpe", "m1v", "m2v"));
            video.Add(new MimeTypePart("ogg", "ogv"));
            video.Add(new MimeTypePart("quicktime", "qt", "mov"));
            var vndVideo = new MimeTypePart("vnd");
            var dece_vndVideo = new MimeTypePart("dece");
            dece_vndVideo.Add(new MimeTypePart("hd", "uvh", "uvvh"));
            dece_vndVideo.Add(new MimeTypePart("mobile", "uvm", "uvvm"));
            dece_vndVideo.Add(new MimeTypePart("pd", "uvp", "uvvp"));
            dece_vndVideo.Add(new MimeTypePart("sd", "uvs", "uvvs"));
            dece_vndVideo.Add(new MimeTypePart("video", "uvv", "uvvv"));
            vndVideo.Add(dece_vndVideo);
            vndVideo.Add(new MimeTypePart("dvb") { new MimeTypePart("file", "dvb") });
            vndVideo.Add(new MimeTypePart("fvt", "fvt"));
            vndVideo.Add(new MimeTypePart("mpegurl", "mxu", "m4u"));
            vndVideo.Add(new MimeTypePart("ms-playready") { new MimeTypePart("media") { new MimeTypePart("pyv", "pyv") } });
            // The middle node's name equals one of its child's extensions. Names are not searched
            // by TryGetMimeType, so "uvvu" resolves to "video/vnd.uvvu.mp4" through the child's
            // extension list.
            vndVideo.Add(new MimeTypePart("uvvu") { new MimeTypePart("mp4", "uvu", "uvvu") });
            vndVideo.Add(new MimeTypePart("vivo", "viv"));
            video.Add(vndVideo);
            video.Add(new MimeTypePart("webm", "webm"));
            video.Add(new MimeTypePart("x-f4v", "f4v"));
            video.Add(new MimeTypePart("x-fli", "fli"));
            video.Add(new MimeTypePart("x-flv", "flv"));
            video.Add(new MimeTypePart("x-m4v", "m4v"));
            video.Add(new MimeTypePart("x-matroska", "mkv", "mk3d", "mks"));
            video.Add(new MimeTypePart("x-mng", "mng"));
            video.Add(new MimeTypePart("x-ms-asf", "asf", "asx"));
            video.Add(new MimeTypePart("x-msvideo", "avi"));
            video.Add(new MimeTypePart("x-ms-vob", "vob"));
            video.Add(new MimeTypePart("x-ms-wm", "wm"));
            video.Add(new MimeTypePart("x-ms-wmv", "wmv"));
            video.Add(new MimeTypePart("x-ms-wmx", "wmx"));
            video.Add(new MimeTypePart("x-ms-wvx", "wvx"));
            video.Add(new MimeTypePart("x-sgi-movie", "movie"));
            video.Add(new MimeTypePart("x-smv", "smv"));
            root.Add(video);
            // A top-level type added last, so its extensions are searched after the other
            // top-level types. The leaf's type string is "x-conference/x-cooltalk.ice", and that
            // exact string is needed to get { "ice" } back.
            var xConference = new MimeTypePart("x-conference");
            xConference.Add(new MimeTypePart("x-cooltalk") { new MimeTypePart("ice", "ice") });
            root.Add(xConference);
            // The field is assigned once the tree is complete. Both lookups start from this node.
            _Root = root;
        }

        /// <summary>
        /// Finds the extensions registered for a full type string. The string must contain exactly
        /// one '/', and the part after it is split on '.' into further segments. Each segment must
        /// equal a node name exactly: there is no trimming, no case folding and no parameter
        /// stripping, so "text/plain; charset=utf-8" fails. For example,
        /// "application/vnd.3gpp.pic-bw-large" becomes four segments and yields { "plb" }. A path
        /// to a node without extensions returns true with an empty array.
        /// </summary>
        public bool TryGetExtensions(string mimeType, out string[] result)
        {
            // Stays false unless the split yields exactly two pieces and the tree walk succeeds.
            var done = false;
            result = null;
            // Null or empty input returns false with result still null, so the out parameter is
            // assigned on every path.
            if (!string.IsNullOrEmpty(mimeType))
            {
                var parts = new List<string>();
                // "text/plain" splits into two pieces. "text" alone gives one piece and "a/b/c"
                // gives three, and the length check rejects both.
                var split = mimeType.Split('/');
                // The type must have exactly one slash. A trailing slash, as in "text/", still
                // passes this check with an empty second piece, and the walk then rejects that
                // piece.
                if (split.Length == 2)
                {
                    // The top-level type becomes the first segment, which is matched against the
                    // root's children.
                    parts.Add(split[0]);
                    // "vnd.3gpp.pic-bw-large" becomes three segments. An empty subtype gives one
                    // empty segment, and "plain." gives "plain" followed by an empty segment. No
                    // node has an empty name, so both fail in the walk.
                    parts.AddRange(split[1].Split('.'));
                    // The walk's return value becomes the answer, and its out value is passed
                    // through unchanged.
                    done = TryGetExtensions(parts, out result);
                }
            }
            return done;
        }

        /// <summary>
        /// Walks down from the root. At each step it moves to the first child whose Name equals the
        /// next segment under ordinal string equality, and it stops with failure at the first
        /// segment that has no match. An empty sequence leaves the walk at the root and returns the
        /// root's empty array, but the public overload always passes at least two segments.
        /// </summary>
        private bool TryGetExtensions(IEnumerable<string> parts, out string[] result)
        {
            result = null;
            // A null sequence leaves result null, so the method returns false.
            if (parts != null)
            {
                // Starting from the root means the first segment is compared with the top-level
                // type names.
                MimeTypePart part = _Root;
                foreach (var namePart in parts)
                {
                    // This is a linear scan of the current node's children in insertion order. If
                    // two siblings ever shared a name, the one added first would be chosen.
                    part = part.FirstOrDefault(x => x.Name == namePart);
                    // On a miss, part becomes null and the loop ends, so the result below is null
                    // and the method reports failure.
                    if (part == null)
                    {
                        break;
                    }
                }
                // A node's Extensions is null only if null was passed explicitly to its
                // constructor, and no call in the constructor above does that. So any node that is
                // reached yields a non-null array.
                result = part != null ? part.Extensions : null;
            }
            // Success means a non-null result, so an empty extension array still counts as found.
            return result != null;
        }

        /// <summary>
        /// Finds the MIME type for an extension, given with or without leading dots. It returns a
        /// string such as "image/png" for either "png" or ".png". Matching is case-sensitive, so
        /// "PNG" fails. When several nodes list the extension, the first one met in depth-first
        /// insertion order wins: "jpg" gives "image/jpeg", not "image/pjpeg".
        /// </summary>
        public bool TryGetMimeType(string extension, out string result)
        {
            var done = false;
            result = null;
            // A null or empty argument returns false without searching.
            if (!string.IsNullOrEmpty(extension))
            {
                // Strips every leading dot, not only one: "..tar" becomes "tar". An input made
                // only of dots becomes empty, and the recursive search rejects an empty extension,
                // so the call returns false.
                while (extension.StartsWith(".", StringComparison.Ordinal))
                {
                    extension = extension.Substring(1);
                }
                MimeTypePart match;
                // The search starts at the root and returns the matching node itself. The caller
                // formats the node into text.
                done = TryGetMimeType(extension, _Root, out match);
                if (done)
                {
                    // The match is never the root or a top-level node, since none of these lists
                    // extensions. So ToString here yields a string containing the '/' separator.
                    result = match.ToString();
                }
            }
            return done;
        }

        /// <summary>
        /// Runs a pre-order, depth-first search. It tests the current node's own Extensions first,
        /// then each child subtree in insertion order, and stops at the first subtree that reports
        /// a hit. An unknown extension makes it visit every node in the tree before it returns
        /// false. The out parameter receives the matching node, not its string.
        /// </summary>
        private bool TryGetMimeType(string extension, MimeTypePart current, out MimeTypePart result)
        {
            result = null;
            // An empty extension or a null node ends this branch without a match. Dot stripping in
            // the caller can produce the empty case.
            if (!(string.IsNullOrEmpty(extension) || current == null))
            {
                // Contains here is the LINQ extension over the array and uses default string
                // equality. So "tar" does not match "ustar" or "gtar", and "TAR" does not match
                // "tar".
                if (current.Extensions != null && current.Extensions.Contains(extension))
                {
                    // A hit on the node's own list ends this branch, and its children are not
                    // examined.
                    result = current;
                }
                else
                {
                    // Children are searched in the order they were added. This is where
                    // construction order decides which duplicate extension wins.
                    foreach (var child in current)
                    {
                        MimeTypePart match;
                        // The first child subtree that finds the extension ends the loop, and
                        // later siblings are not visited.
                        if (TryGetMimeType(extension, child, out match))
                        {
                            result = match;
                            break;
                        }
                    }
                }
            }
            // Success is judged by whether a node was found. The out value is null whenever this
            // returns false.
            return result != null;
        }

        /// <summary>
        /// Static field initialization creates the single shared instance before Default can read
        /// it, so the tree is built once and all callers use the same one.
        /// </summary>
        private static MimeTypeLookup _Default = new MimeTypeLookup();

        /// <summary>
        /// Shared entry point for both lookups. It returns the same instance every time.
        /// </summary>
        public static MimeTypeLookup Default
        {
            get
            {
                return _Default;
            }
        }

        /// <summary>
        /// One tree node: a name segment, the extensions for the type whose path ends here, a link
        /// to its parent, and an ordered list of children. Implementing
        /// ICollection&lt;MimeTypePart&gt; lets the constructor use collection initializers and
        /// lets the lookups enumerate children with foreach and LINQ. Add forwards to the inner
        /// list and then sets the child's Parent. The remaining collection members simply forward
        /// to the inner list.
        /// </summary>
        private class MimeTypePart : ICollection<MimeTypePart>
        {
            /// <summary>
            /// A Collection&lt;T&gt; keeps insertion order. Both lookups rely on that order to
            /// decide which sibling comes first.
            /// </summary>
            private ICollection<MimeTypePart> _InternalCollection;

            /// <summary>
            /// The extensions for this exact type, set once by the constructor. The array is empty
            /// when none were given.
            /// </summary>
            public string[] Extensions { get; private set; }

            /// <summary>
            /// One segment of the type string, compared exactly by TryGetExtensions. It is null
            /// only on the root.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Set by Add on the parent. ToString and Seperator follow these links upward to
            /// rebuild the full type and to tell how deep this node sits.
            /// </summary>
            private MimeTypePart Parent { get; set; }

            /// <summary>
            /// Returns the text placed in front of Name when the type string is rebuilt, chosen by
            /// the node's depth.
            /// </summary>
            private string Seperator
            {
                get
                {
                    // For a top-level node the grandparent is null, so the result is "" and the
                    // string starts with the name. For the first subtype level, such as vnd under
                    // application, the grandparent is the root, whose Parent is null, so the
                    // result is "/". For deeper levels it is ".".
                    return ((Parent != null && Parent.Parent != null) ? ((Parent.Parent.Parent == null) ? "/" : ".") : string.Empty);
                }
            }

            /// <summary>
            /// The name binds first, and any further strings form the extensions array. A call with
            /// only a name, as for the root with null, gives an empty array.
            /// </summary>
            public MimeTypePart(string name, params string[] extensions)
            {
                Name = name;
                Extensions = extensions;
                // Each node gets its own list, so siblings never share children.
                _InternalCollection = new Collection<MimeTypePart>();
            }

            /// <summary>
            /// The number of direct children only; deeper descendants are not counted.
            /// </summary>
            public int Count
            {
                get { return _InternalCollection.Count; }
            }

            /// <summary>
            /// The inner Collection&lt;T&gt; was created writable, so this reports false.
            /// </summary>
            public bool IsReadOnly
            {
                get { return _InternalCollection.IsReadOnly; }
            }

            /// <summary>
            /// Rejects null, appends the child, then records this node as the child's Parent. That
            /// back-link is what ToString depends on. Names are not checked for duplicates here.
            /// </summary>
            public void Add(MimeTypePart item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
                _InternalCollection.Add(item);
                // Without this link, a child's ToString would treat it as the root and yield an
                // empty string.
                item.Parent = this;
            }

            /// <summary>
            /// Forwards to the inner list.
            /// </summary>
            public void Clear()
            {
                _InternalCollection.Clear();
            }

            /// <summary>
            /// Compares nodes through the inner list's default equality. MimeTypePart does not
            /// override Equals, so this checks for the same instance. It is separate from the
            /// string Contains used on Extensions.
            /// </summary>
            public bool Contains(MimeTypePart item)
            {
                return _InternalCollection.Contains(item);
            }

            /// <summary>
            /// Copies the direct children, in insertion order, into the given array starting at
            /// arrayIndex.
            /// </summary>
            public void CopyTo(MimeTypePart[] array, int arrayIndex)
            {
                _InternalCollection.CopyTo(array, arrayIndex);
            }

            /// <summary>
            /// Forwards to the inner list and returns whether the child was found there.
            /// </summary>
            public bool Remove(MimeTypePart item)
            {
                return _InternalCollection.Remove(item);
            }

            /// <summary>
            /// The non-generic enumerator required by IEnumerable. It forwards to the generic one,
            /// so foreach and LINQ see the same sequence.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Yields the direct children in insertion order. Both lookups walk the tree through
            /// this enumerator.
            /// </summary>
            public IEnumerator<MimeTypePart> GetEnumerator()
            {
                return _InternalCollection.GetEnumerator();
            }

            /// <summary>
            /// Rebuilds the type string recursively. Each call formats its Parent first, because
            /// string.Concat calls ToString on it, and then appends Seperator and Name. Trace for
            /// the pic-bw-large leaf: the root gives "", application gives "application", vnd gives
            /// "application/vnd", 3gpp gives "application/vnd.3gpp", and the leaf gives
            /// "application/vnd.3gpp.pic-bw-large".
            /// </summary>
            public override string ToString()
            {
                // The root stops the recursion by returning an empty string, so its null Name is
                // never added to the result.
                return Parent == null ? string.Empty : string.Concat(Parent, Seperator, Name);
            }
        }
    }
}
