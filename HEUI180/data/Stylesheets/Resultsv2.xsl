<?xml version="1.0" encoding="utf-8"?>
<!-- Results report: PdfConversion turns a results file (TestPlan.StoreAs with results) into HTML
     with this sheet. MainForm.UpdateLangStyleSheets copies a language's own copy over it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" encoding="utf-8"/>

	<xsl:template match="/TestPlan">
		<html>
			<head>
				<meta http-equiv="Content-Type" content="text/html; charset=utf-8"/>
				<title>Test results</title>
			</head>
			<body style="font-family: Arial">
				<h2>Test results</h2>
				<table border="1" cellpadding="3" cellspacing="0">
					<xsl:apply-templates select="TestHeader/* | TestDetails/*" mode="row"/>
				</table>
				<h3>Steps</h3>
				<table border="1" cellpadding="3" cellspacing="0">
					<tr><th>Step</th><th>Type</th><th>Name</th><th>Result</th><th>Value</th><th>Status</th></tr>
					<xsl:for-each select="TestStep">
						<xsl:variable name="step" select="position()"/>
						<tr>
							<td><xsl:value-of select="$step"/></td>
							<td><xsl:value-of select="StepType"/></td>
							<td><xsl:value-of select="StepName"/></td>
							<td>Step</td>
							<td><xsl:value-of select="ErrorTxt"/></td>
							<td><xsl:value-of select="StepStatus"/></td>
						</tr>
						<xsl:for-each select="Results/* | Coil/Results/*">
							<tr>
								<td><xsl:value-of select="$step"/></td>
								<td></td>
								<td></td>
								<td><xsl:value-of select="name()"/></td>
								<td><xsl:value-of select="Value"/></td>
								<td><xsl:value-of select="Status"/></td>
							</tr>
						</xsl:for-each>
					</xsl:for-each>
				</table>
			</body>
		</html>
	</xsl:template>

	<xsl:template match="*" mode="row">
		<tr><th align="left"><xsl:value-of select="name()"/></th><td><xsl:value-of select="."/></td></tr>
	</xsl:template>
</xsl:stylesheet>
