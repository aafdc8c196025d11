/*
 * Keeps save files in the folder under Application.persistentDataPath, optionally AES-encrypted
 * and stored as Base64 text, and reads CSV tables from Resources into a two-dimensional string
 * array. BM_Init_FileManager sets the folder, but every path-based call goes through
 * BM_GetFilePath, which sets it first if nothing has yet. BM_WriteFile encrypts before writing,
 * and BM_LoadFile decrypts only non-empty text. Text that can't be decrypted comes back as
 * string.Empty. The CSV reader splits each data line with BM_SplitCSVLine and pads short rows.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

/**
*  @brief: 저장 파일(persistentDataPath)과 리소스 CSV 테이블을 다루는 파일 매니저입니다.
*/
public class BM_cFileManager
{
	// 저장 파일 암호화 키 (AES-128)
	private static readonly byte[] m_abyKey = Encoding.UTF8.GetBytes("BM_cFileMgr_Key!");
	/// <summary>
	/// Both the encryptor and the decryptor get this same IV, so text written by EncryptText reads
	/// back through DecryptText. It must be 16 bytes, the AES block size.
	/// </summary>
	private static readonly byte[] m_abyIV = Encoding.UTF8.GetBytes("BM_cFileMgr_IV0!");

	/// <summary>
	/// Stays null until the first init. Host.Start calls BM_Init_FileManager on every start, so a
	/// changed persistentDataPath is picked up.
	/// </summary>
	private static string m_strPath = null;

	// 저장 폴더 설정
	public static void BM_Init_FileManager()
	{
		// Making the folder here keeps the FileStream in BM_WriteFile from failing on a missing
		// directory.
		m_strPath = Application.persistentDataPath;
		if (!Directory.Exists(m_strPath))
			Directory.CreateDirectory(m_strPath);
	}

	static string BM_GetFilePath(string strFileName)
	{
		if (m_strPath == null)
			BM_Init_FileManager();
		return Path.Combine(m_strPath, strFileName);
	}

	// iMode : System.IO.FileMode 값 (2 = Create)
	public static void BM_WriteFile(string strFileName, string strData, bool bCrypto, int iMode)
	{
		if (bCrypto)
			strData = EncryptText(strData);

		// iMode is cast straight to FileMode. With Create (2), an existing file is truncated, so
		// no tail of longer old data is left behind.
		using (FileStream fs = new FileStream(BM_GetFilePath(strFileName), (FileMode)iMode, FileAccess.Write))
		using (StreamWriter sw = new StreamWriter(fs, new UTF8Encoding(false)))
		{
			// Written without a byte-order mark.
			sw.Write(strData);
		}
	}

	public static void BM_LoadFile(out string strBuffer, string strFileName, bool bCrypto)
	{
		// A missing file gives an empty string, never null.
		strBuffer = string.Empty;
		if (!BM_ExistFile(strFileName))
			return;

		strBuffer = File.ReadAllText(BM_GetFilePath(strFileName), Encoding.UTF8);
		// An empty file skips decryption.
		if (bCrypto && strBuffer.Length > 0)
			strBuffer = DecryptText(strBuffer);
	}

	public static bool BM_ExistFile(string strFileName)
	{
		return File.Exists(BM_GetFilePath(strFileName));
	}

	public static void BM_DeleteFile(string strFileName)
	{
		if (BM_ExistFile(strFileName))
			File.Delete(BM_GetFilePath(strFileName));
	}

	/**
	* @brief : Resources 의 CSV 테이블을 읽는다. 첫 줄은 항목 이름(헤더)이라 건너뛴다.
	*          strOutput[행, 열], 짧은 행의 빈 칸은 string.Empty. 파일이 없으면 null.
	*/
	public static void BM_CSVFileReader(out string[,] strOutput, string strFileName)
	{
		strOutput = null;
		TextAsset textAsset = Resources.Load<TextAsset>(strFileName);
		// A missing or empty asset leaves strOutput null. A file holding only the header line
		// gives a 0 by 0 array instead.
		if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
			return;

		List<string[]> lRows = new List<string[]>();
		string[] arrLines = textAsset.text.Split('\n');
		int iMaxCol = 0;
		for (int i = 1; i < arrLines.Length; i++)
		{
			string strLine = arrLines[i].TrimEnd('\r');
			// Blank lines are dropped, so output row i need not be file line i+1.
			if (strLine.Trim().Length == 0)
				continue;

			string[] arrCells = BM_SplitCSVLine(strLine);
			lRows.Add(arrCells);
			if (arrCells.Length > iMaxCol)
				iMaxCol = arrCells.Length;
		}

		// The width is that of the widest row. For example, rows "a,b" and "c" give a 2 by 2 array
		// with [1,1] = "".
		strOutput = new string[lRows.Count, iMaxCol];
		for (int i = 0; i < lRows.Count; i++)
		{
			for (int j = 0; j < iMaxCol; j++)
				strOutput[i, j] = j < lRows[i].Length ? lRows[i][j] : string.Empty;
		}
	}

	// 쉼표 구분, 큰따옴표로 감싼 칸은 쉼표와 "" 를 그대로 둔다.
	static string[] BM_SplitCSVLine(string strLine)
	{
		List<string> lCells = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool bQuote = false;
		for (int i = 0; i < strLine.Length; i++)
		{
			char c = strLine[i];
			if (bQuote)
			{
				// Inside quotes, a doubled quote adds one quote character. For example, "x,""y"""
				// yields the single cell x,"y". Cells are not trimmed.
				if (c == '"' && i + 1 < strLine.Length && strLine[i + 1] == '"') { sb.Append('"'); i++; }
				else if (c == '"') bQuote = false;
				else sb.Append(c);
			}
			else if (c == '"') bQuote = true;
			else if (c == ',') { lCells.Add(sb.ToString()); sb.Length = 0; }
			else sb.Append(c);
		}
		// The last cell is always added, so "a,b," gives three cells, the last one empty.
		lCells.Add(sb.ToString());
		return lCells.ToArray();
	}

	public static string EncryptText(string strText)
	{
		using (Aes aes = Aes.Create())
		using (ICryptoTransform enc = aes.CreateEncryptor(m_abyKey, m_abyIV))
		{
			byte[] abyData = Encoding.UTF8.GetBytes(strText);
			// Aes.Create defaults to CBC with PKCS7 padding, so 5 bytes of text become one 16-byte
			// block, which is 24 Base64 characters.
			return Convert.ToBase64String(enc.TransformFinalBlock(abyData, 0, abyData.Length));
		}
	}

	// 빈 값이나 복호화할 수 없는 값은 string.Empty (호출부에서 기본값으로 바꾼다)
	public static string DecryptText(string strText)
	{
		if (string.IsNullOrEmpty(strText))
			return string.Empty;
		try
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform dec = aes.CreateDecryptor(m_abyKey, m_abyIV))
			{
				// Bad Base64 throws FormatException, and a wrong padding or length throws
				// CryptographicException. Both are caught below.
				byte[] abyData = Convert.FromBase64String(strText);
				return Encoding.UTF8.GetString(dec.TransformFinalBlock(abyData, 0, abyData.Length));
			}
		}
		catch (FormatException) { return string.Empty; }
		catch (CryptographicException) { return string.Empty; }
	}
}
