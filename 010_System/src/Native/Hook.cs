/*
 * Delegate signatures for native callbacks: intercepting window messages, journal-record and
 * keyboard hooks, and property-sheet page adders in four page-structure variants. Each hook
 * delegate takes its message data by ref, so the callee reads the caller's structure in place
 * rather than a copy.
 */
using System.Runtime;
using System.Runtime.CompilerServices;

namespace System.Native;

/// <summary>
/// Returns void, unlike the hook delegates below, which return an nint result.
/// </summary>
public delegate void InterceptWndProc (nint hWnd, int msg, nint wParam, nint lParam);
public delegate nint JournalRecordProc (HC code, int wParam, ref EVENTMSG lParam);
public delegate nint KeyboardProc (HC code, nint wParam, ref KEYBOARDMESSAGE lParam);
public delegate bool LPFNADDPROPSHEETPAGE1 (ref PROPSHEETPAGE_V1 HPROPSHEETPAGE, nint LPARAM);
public delegate bool LPFNADDPROPSHEETPAGE2 (ref PROPSHEETPAGE_V2 HPROPSHEETPAGE, nint LPARAM);
public delegate bool LPFNADDPROPSHEETPAGE3 (ref PROPSHEETPAGE_V3 HPROPSHEETPAGE, nint LPARAM);
public delegate bool LPFNADDPROPSHEETPAGE4 (ref PROPSHEETPAGE_V4 HPROPSHEETPAGE, nint LPARAM);
/// <summary>
/// Each pages-adder takes the page-adder delegate with the same number, so PROPSHEETPAGE_V1 pairs
/// only with LPFNADDPROPSHEETPAGES1, V2 with 2, and so on.
/// </summary>
public delegate bool LPFNADDPROPSHEETPAGES1 (nint LPVOID, LPFNADDPROPSHEETPAGE1 page, nint LPARAM);
public delegate bool LPFNADDPROPSHEETPAGES2 (nint LPVOID, LPFNADDPROPSHEETPAGE2 page, nint LPARAM);
public delegate bool LPFNADDPROPSHEETPAGES3 (nint LPVOID, LPFNADDPROPSHEETPAGE3 page, nint LPARAM);
public delegate bool LPFNADDPROPSHEETPAGES4 (nint LPVOID, LPFNADDPROPSHEETPAGE4 page, nint LPARAM);
