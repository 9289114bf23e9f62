/*
 * Extracts the text of a .docx file's paragraphs into one HTML-ready string. Each paragraph is
 * followed by a line break and two non-breaking spaces. A missing file gives an empty string, and
 * a file that fails to parse gives whatever text was collected before the failure.
 */
using NPOI.XWPF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;

namespace daltelor.Utils
{
    public class ReadDocxUtil
    {
        /// <summary> /// 根据word路径读取word里面的内容 /// </summary> /// <param name="filePath">word文件路径</param> /// <returns>word里面的全部文字</returns>
       
        public static string ReadFileContentDoc(string filePath)
        {
            string path = filePath;
            string result = "";
            // A missing path skips all work and falls through to return the empty string.
            if (File.Exists(path))
            {
                
                //获取文件的字节流
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                try
                {
                    // NPOI 操作word对象
                    XWPFDocument xwpf = new XWPFDocument(fs);
                    //获取文档中全部段落
                    IList<XWPFParagraph> paras = xwpf.Paragraphs;
                    
                    //遍历这些段落，在每段末尾加HTML换行"<br>"
                    foreach (XWPFParagraph para in paras)
                    {
                        // Every paragraph gets the suffix, including the last one, so the
                        // paragraphs "A" and "B" give "A<br>&nbsp&nbspB<br>&nbsp&nbsp".
                        result += para.ParagraphText+ "<br>&nbsp&nbsp";
                    }
                    fs.Close();
                }
                catch (Exception)
                {
                    // On a parse failure the stream is still closed, and any partial text already
                    // appended is returned.
                    fs.Close();
                }
            }
            return result;
        }
    }
}
