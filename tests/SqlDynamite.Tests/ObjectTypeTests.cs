/*
 * Unit tests, needing no server, that check how MetadataFinder.String2ObjectType maps catalog type
 * codes and words onto ObjectType cases, and check the order of those cases.
 */
using System;
using SqlDynamite.Common;
using Xunit;

namespace SqlDynamite.Tests
{
    public class ObjectTypeTests
    {
        /// <summary>
        /// The inputs include two-letter codes, the padded "V " and lower-case words. Results are
        /// compared by case name through ToString, so the tags do not matter here.
        /// </summary>
        [Theory]
        [InlineData("U", "TABLE")]
        [InlineData("BASE TABLE", "TABLE")]
        [InlineData("PK", "PRIMARY_KEY")]
        [InlineData("PRIMARY KEY", "PRIMARY_KEY")]
        [InlineData("RI", "FOREIGN_KEY")]
        [InlineData("foreign key", "FOREIGN_KEY")]
        [InlineData("UQ", "INDEX")]
        [InlineData("UNIQUE", "INDEX")]
        [InlineData("SO", "SEQUENCE")]
        [InlineData("PC", "PROCEDURE")]
        [InlineData("TF", "FUNCTION")]
        [InlineData("V ", "VIEW")]
        [InlineData("TA", "TRIGGER")]
        [InlineData("PACKAGE BODY", "PACKAGE")]
        [InlineData("SN", "SYNONYM")]
        [InlineData("TT", "TYPE")]
        [InlineData("JOB", "JOB")]
        [InlineData("REPORT", "REPORT")]
        [InlineData("ROUTE", "SERVICE_QUEUE")]
        [InlineData("COMPUTED_COLUMN", "COMPUTED_COLUMN")]
        public void String2ObjectTypeMapsCodesAndWords(string text, string expected)
        {
            Assert.Equal(expected, MetadataFinder.String2ObjectType(text).ToString());
        }

        [Fact]
        public void String2ObjectTypeRefusesUnknownText()
        {
            // Text with no mapping throws ArgumentException rather than yielding a default kind.
            Assert.Throws<ArgumentException>(() => MetadataFinder.String2ObjectType("D"));
        }

        [Fact]
        public void CasesFollowTheOrderOfTheObjectKindBoxes()
        {
            // Tag gives each case's position: TABLE is 0 and COMPUTED_COLUMN is 15. CompareTo
            // follows the same order, which puts PROCEDURE before FUNCTION.
            Assert.Equal(0, ObjectType.TABLE.Tag);
            Assert.Equal(15, ObjectType.COMPUTED_COLUMN.Tag);
            Assert.True(ObjectType.PROCEDURE.CompareTo(ObjectType.FUNCTION) < 0);
        }
    }
}
